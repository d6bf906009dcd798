/*
 * Plain pair of username criteria, with nullable reference warnings turned off here.
 */
#nullable disable

namespace GodsEye.Models
{
    public class LoginFilter
    {
        public string Username { get; set; }

        public string UsernameLike { get; set; }
    }
}
