namespace DDTank
{
    /// <summary>
    /// Dados da maquina enviados para a pagina depois do login (SendLoggerData).
    /// </summary>
    public class LoggerInfo
    {
        public string Arch { get; set; }
        public int Processors { get; set; }
        public string Resolution { get; set; }
        public string Version { get; set; }
        public string OsName { get; set; }
        public string MacAddress { get; set; }
    }
}
