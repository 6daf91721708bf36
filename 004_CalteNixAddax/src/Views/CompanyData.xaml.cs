/*
 * Shows the owner company's details and logo, and lets the user replace the logo. On load, the
 * text boxes are filled from the owner contractor and the configured bank account, and any stored
 * logo is displayed from a temp copy. Picking a new image asks for confirmation before an existing
 * logo is deleted, then copies the chosen file into the logo path.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using CalteNix.Addax.Additional;
using CalteNix.Addax.Config;
using CalteNix.Addax.Controls;
using CalteNix.Addax.InterfaceTools;
using System.IO;
using Microsoft.Win32;

namespace CalteNix.Addax.Views
{
	/// <summary>
	/// Interaction logic for CompanyData.xaml
	/// </summary>
	public partial class CompanyData : AdvancedWindow
	{
		public CompanyData()
		{
			this.InitializeComponent();
		}

		private void LoadLogoClick(object sender, RoutedEventArgs e)
		{
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.Filter =
				"JPG Files (*.jpg)|*.jpg|JPEG Files (*.jpeg)|*.jpeg|PNG Files (*.png)|*.png|GIF Files (*.gif)|*.gif";
			if (ofd.ShowDialog() == true)
			{
				if (File.Exists(Constants.CompanyLogoPath))
				{
					if (!InteractionHelper.ShowConfirmationQuestion("Czy chcesz nadpisać logo firmy?",
						InteractionHelper.ConfirmationType.Custom))
						return;
					logoImage.Source = null;
					File.Delete(Constants.CompanyLogoPath);
				}
				// The copy does not overwrite, so it relies on the delete above having removed any
				// existing logo.
				File.Copy(ofd.FileName, Constants.CompanyLogoPath);
				BitmapImage bi = new BitmapImage(new Uri(ofd.FileName));
				logoImage.Source = bi;
			}
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				companyNameBox.Text = PersonalData.OwnerContractor.Name;
				companyNIPBox.Text = PersonalData.OwnerContractor.Nip;
				companyStreetBox.Text = PersonalData.OwnerContractor.Street;
				companyCityBox.Text = PersonalData.OwnerContractor.City;
				companyPostCodeBox.Text = PersonalData.OwnerContractor.PostCode;
				companyWWWBox.Text = PersonalData.OwnerContractor.WebPage;
				companyEMailBox.Text = PersonalData.OwnerContractor.Email;
				companyBankAccBox.Text = Configuration.Root["GeneralSettings"]["BancAccountNumber"].SimpleValue;
				if (!File.Exists(Constants.CompanyLogoPath))
					return;
				string tempFile = System.IO.Path.Combine(Constants.TempFilesPath, "tempLogo");
				// Appends "1" until the name is free, e.g. tempLogo, tempLogo1, tempLogo11.
				while (File.Exists(tempFile))
					tempFile += "1";
				File.Copy(Constants.CompanyLogoPath, tempFile);
				BitmapImage bi = new BitmapImage(new Uri(tempFile));
				logoImage.Source = bi;
			}
			catch (Exception ee)
			{
				// Any failure stops filling at that step and only shows its message.
				MessageBox.Show(ee.Message);
			}
		}
	}
}
