namespace AdminConsolCS.ComServerSOAP
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1038.0")]
    public delegate void ExecCommandCompletedEventHandler(object sender, ExecCommandCompletedEventArgs e);
}
