// Stand-in for the effect framework's user record (WarpWorld.CrowdControl.Classes): a viewer or streamer.
namespace WarpWorld.CrowdControl.Classes
{
    public class CCUser
    {
        public string name;

        public CCUser(string name) { this.name = name; }
    }
}
