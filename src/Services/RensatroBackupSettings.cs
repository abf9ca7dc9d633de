using System;

namespace rensatro.Services
{
    /// <summary>
    /// Settings of the backup. No backup setting is read yet; the group is stored with the
    /// others.
    /// </summary>
    [Serializable]
    public class RensatroBackupSettings
    {
    }
}
