/*
 * Holds a folder's numeric ID and display name, which default to -1 and a placeholder name until
 * set.
 */
namespace rensatro.Models
{
    public class CustomMessageFolder
    {
        public CustomMessageFolder()
        {
            this.FolderID = -1;
            this.FolderName = "Missing Name";
        }

        public int FolderID { get; set; }
        public string FolderName { get; set; }
    }
}
