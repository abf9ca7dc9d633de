namespace rensatro.Models
{
    /// <summary>
    /// A task of the user's own task list (GlobalSettings.Tasks).
    /// </summary>
    public class UserTaskType
    {
        public string Text { get; set; }

        public bool? Done { get; set; }
    }
}
