namespace AdapterManager
{
    /// <summary>
    /// Настройки адаптера, которые хранятся в файле конфигурации
    /// </summary>
    public interface ISettings
    {
    }
}
