/*
 * Pairs a pinned ShellTile with the section type and ID parsed from its navigation URI.
 */
using Microsoft.Phone.Shell;

namespace CydaLin.Cherry.ScheduledAgent.Models
{
    public class UpdateTile
    {
        public string SectionID { get; set; }
        public string SectionType { get; set; }
        public ShellTile Tile { get; set; }
    }
}
