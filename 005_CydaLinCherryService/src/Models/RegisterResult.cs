/*
 * Reports the outcome of a registration attempt: the account, a success flag and a message.
 */
namespace CydaLin.Cherry.Service.Models
{
    public class RegisterResult
    {
        public Account Account { get; set; }

        public bool IsSuccessed { get; set; }
        
        public string Message { get; set; }
    }
}
