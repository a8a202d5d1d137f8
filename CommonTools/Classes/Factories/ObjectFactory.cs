using System.Configuration;
using CommonTools.AutomaticUpdateService;

namespace CommonTools.Classes.Factories
{
    public static class ObjectFactory
    {
        /// <summary>
        /// Client of the update web service at the address of the CommandCenterServiceUrl setting, by default on this machine
        /// </summary>
        public static CommandCenterServiceSoap NewCommandCenterServiceSoap()
        {
            return new CommandCenterServiceSoapClient(ConfigurationManager.AppSettings["CommandCenterServiceUrl"] ?? "http://localhost:8731/CommandCenterService.asmx");
        }
    }
}
