using System.Windows.Input;
using CalteNix.Addax.Entities;
using Microsoft.Expression.Interactivity.Core;

namespace CalteNix.Addax.PlantsManagement.Views.ViewModels
{
    /// <summary>
    /// View model of the plant editor. The editing itself lives in PlantEditView, so the commands
    /// call back into the window that created this view model.
    /// </summary>
    public class PlantEditViewModel : NotifyObjectBase
    {
        public const string InCreateModeProperty = "InCreateMode";

        private bool inCreateMode;

        public PlantEditView View { get; set; }

        /// <summary>
        /// True when the editor holds a plant that is saved as a new one, such as a copy.
        /// </summary>
        public bool InCreateMode
        {
            get { return inCreateMode; }
            set
            {
                inCreateMode = value;
                RaisePropertyChanged(InCreateModeProperty);
            }
        }

        public ICommand SaveCommand
        {
            get { return new ActionCommand(() => View.Save()); }
        }

        public ICommand CancelCommand
        {
            get { return new ActionCommand(() => View.Close()); }
        }

        public ICommand AddPicturesCommand
        {
            get { return new ActionCommand(() => View.PhotosManageButton()); }
        }
    }
}
