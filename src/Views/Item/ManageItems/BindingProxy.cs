/*
 * A Freezable that holds one object in its Data dependency property; CreateInstanceCore returns a
 * new proxy so that WPF can clone it.
 */
using System.Windows;

namespace rensatro.Views.Item.ManageItems;

public class BindingProxy : Freezable
{
	public static readonly DependencyProperty DataProperty = DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));

	public object Data
	{
		get
		{
			return GetValue(DataProperty);
		}
		set
		{
			SetValue(DataProperty, value);
		}
	}

	protected override Freezable CreateInstanceCore()
	{
		return new BindingProxy();
	}
}
