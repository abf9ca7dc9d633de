using System;

namespace rensatro.Services
{
    /// <summary>
    /// Settings of the views. No view setting is read yet; the group is stored and reset with the
    /// others.
    /// </summary>
    [Serializable]
    public class ViewSettings
    {
    }
}
