namespace AdminConsolCS.ComServerSOAP
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1038.0")]
    public delegate void ExecCommandCompletedEventHandler(object sender, ExecCommandCompletedEventArgs e);

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.datacontract.org/2004/07/MELMERO.CommunicationClient.Interfaces")]
    public enum TemperatureTag
    {
        DefaultType = 0,
        CAENRT0005 = 1,
        CAENA927Z = 2,
    }
}
