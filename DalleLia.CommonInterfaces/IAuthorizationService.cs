namespace DalleLia.CommonInterfaces
{
    /// <summary>
    /// authorization service shared by the web app and the data part
    /// </summary>
    public interface IAuthorizationService
    {
        bool Login(string username, string password);
    }
}
