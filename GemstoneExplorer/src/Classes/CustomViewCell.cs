/*
 * A ViewCell with one bindable colour for the selected item, Color.Default unless set; its binding
 * is TwoWay by default, so changes on the cell flow back to the bound source.
 */
using Xamarin.Forms;

namespace GemstoneExplorer.Classes
{
	public class CustomViewCell : ViewCell
	{
		public static readonly BindableProperty SelectedItemBackgroundColorProperty = BindableProperty.Create("SelectedItemBackgroundColor", 
			typeof(Color), 
			typeof(CustomViewCell), 
			Color.Default, 
			BindingMode.TwoWay);
		
		public Color SelectedItemBackgroundColor
		{
			get
			{ 
				return (Color)GetValue(SelectedItemBackgroundColorProperty);
			}
			set
			{ 
				SetValue(SelectedItemBackgroundColorProperty, value);
			}
		}
	}
}
