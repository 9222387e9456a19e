/*
 * Plain data holder with three settable string properties describing a custom search.
 */
namespace CydaLin.Cherry.Phone.Models
{
    public class CustomSearchParam
    {
        public string Content { get; set; }
        public string SectionID { get; set; }
        public string Type { get; set; }
    }
}
