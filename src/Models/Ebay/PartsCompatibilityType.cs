/*
 * Holds one part-compatibility entry as name/value string pairs and notifies listeners when Note
 * changes or when a caller pushes a change by name; Id stays unset until GenerateId runs.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace rensatro.Models.Ebay;

public class PartsCompatibilityType : INotifyPropertyChanged
{
    private string? _Note;
    
    public PartsCompatibilityType()
    {
        Values = new Dictionary<string, string>();
    }

    public string? Id { get; set; }

    public string? KType { get; set; }

    public string? KBA { get; set; }

    public Dictionary<string, string> Values { get; set; }

    public void GenerateId()
    {
        if (Values != null)
        {
            // Keys are ignored and values are sorted first, so values "b" and "a" in either order
            // both give "a;b".
            Id = string.Join(";", Values.Values.OrderBy(x => x));
        }
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    protected virtual void RaisePropertyChanged(string propertyName)
    {
        this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Von außen aufrufbare Funktion um die PropertyChanged-Funktion auszuführen
    /// </summary>
    public void PushPropertyChanged(string name)
    {
        RaisePropertyChanged(name);
    }


    public string? Note
    {
        get { return _Note; }
        set
        {
            _Note = value;
            // Only Note raises change events itself; other properties rely on PushPropertyChanged.
            RaisePropertyChanged("Note");
        }
    }
}
