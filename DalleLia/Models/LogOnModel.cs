/*
 * Form fields posted to Account/LogOn, bound by name.
 */
namespace DalleLia.Models
{
    public class LogOnModel
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
