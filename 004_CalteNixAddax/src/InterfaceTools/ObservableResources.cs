/*
 * Exposes an arbitrary resources object through Resources and re-announces it whenever the
 * CurrentCulture dependency property changes, so bindings to Resources re-evaluate under the new
 * culture. The property-changed callback raises PropertyChanged for "Resources" rather than for
 * CurrentCulture.
 */
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Markup;

namespace CalteNix.Addax.InterfaceTools
{
	// wrapper for static resources that also implements INPC
	// useful if resources are dependent on certain property changes like localization culture
	[ContentPropertyAttribute("Resources")]
	public class ObservableResources : DependencyObject, INotifyPropertyChanged
	{
	  public System.Globalization.CultureInfo CurrentCulture
	  {
	    get { return GetValue(CurrentCultureProperty) as CultureInfo; }
	    set { SetValue(CurrentCultureProperty, value); }
	  }
	  /// <summary>
	  /// Identifies the <see cref="CurrentCulture"/> dependency property.
	  /// </summary>
	  public static readonly DependencyProperty CurrentCultureProperty = DependencyProperty.Register(
	      "CurrentCulture",
			  typeof(CultureInfo),
			  typeof(ObservableResources),
	      new PropertyMetadata(OnCurrentCulturePropertyChanged));

		/// <summary>
		/// Registered in the metadata above, it runs after each change of CurrentCulture's value;
		/// the cast holds because the property is registered for ObservableResources.
		/// </summary>
		private static void OnCurrentCulturePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((ObservableResources)d).RaisePropertyChanged("Resources");
		}

		private object resources;
		public object Resources
		{
			get { return resources; }
			// Raises no notification, so bindings see a replaced object only after a later culture
			// change.
			set { resources = value; }
		}

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;
		private void RaisePropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion // INotifyPropertyChanged Members
	}
}
