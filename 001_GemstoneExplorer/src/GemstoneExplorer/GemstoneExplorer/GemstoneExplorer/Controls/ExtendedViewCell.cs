using Xamarin.Forms;

namespace GemstoneExplorer.Controls
{
	public class ExtendedViewCell : ViewCell
	{
		public static readonly BindableProperty SelectedBackgroundColorProperty = BindableProperty.Create("SelectedBackgroundColor", 
			typeof(Color), 
			typeof(ExtendedViewCell), 
			Color.Default, 
			BindingMode.TwoWay);
		
		public Color SelectedBackgroundColor
		{
			get
			{ 
				return (Color)GetValue(SelectedBackgroundColorProperty);
			}
			set
			{ 
				SetValue(SelectedBackgroundColorProperty, value);
			}
		}
	}
}
