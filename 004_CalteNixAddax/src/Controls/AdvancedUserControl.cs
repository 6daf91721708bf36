using CalteNix.Addax.InterfaceTools;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Collections.Generic;
using System.Windows.Markup;
using System.Globalization;

using Microsoft.Expression.Interactivity.Core;

namespace CalteNix.Addax.Controls
{
    /// <summary>
    /// Base for views whose command buttons are registered per named region and added only when the
    /// current user holds every required right.
    /// </summary>
    public class AdvancedUserControl : UserControl
    {
        #region Members ------

        protected Dictionary<string, IList<RegisterButton>> registeredButtons;
        protected Dictionary<string, Panel> registeredStackPanels;

        #endregion

        public AdvancedUserControl()
        {
            registeredStackPanels = new Dictionary<string, Panel>();
            registeredButtons = new Dictionary<string, IList<RegisterButton>>();

            // WPF formats bound dates and numbers with the element's Language rather than the
            // thread culture, so this makes them follow the current culture.
            this.Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag);
            // Loaded can fire again when the control is re-attached to the tree, which is why the
            // rebuild first clears what an earlier pass added.
            this.Loaded += (obj, args) => RebuildCommands();
        }

        #region Commands buttons building

        /// <summary>
        /// Builds the registered button in the regions if the given user has the rights to the command.
        /// </summary>
        private void BuildRegisteredCommands()
        {
            // Regions with no registered buttons are skipped, and buttons registered under a
            // region name that has no panel are never shown.
            foreach (var panelRegionName in registeredStackPanels.Keys)
            {
                if (registeredButtons.ContainsKey(panelRegionName))
                {
                    // Rights are checked here, not at registration, so a rebuild after the user's
                    // rights change shows the new set. Buttons keep their registration order.
                    foreach (var registeredCommand in registeredButtons[panelRegionName].Where(registeredCommand => AccessRights.AccessRightManager.VerifyAll(registeredCommand.RequiredAccesRights)))
                    {
                        registeredStackPanels[panelRegionName].Children.Add(registeredCommand.Button);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes and build the command buttons once again.
        /// </summary>
        public void RebuildCommands()
        {
            // The same Button instances are added on every build, and an element can have only one
            // parent, so they must be removed before being added again.
            ClearBuildedCommands();
            BuildRegisteredCommands();

            // Hook for derived controls, run after every rebuild once the permitted buttons are in
            // place.
            RebuildAction();
        }

        /// <summary>
        /// Clears the builded commands - deletes all buttons from registered regions.
        /// </summary>
        private void ClearBuildedCommands()
        {
            foreach (var panel in registeredStackPanels.Values)
            {
                // Takes a snapshot, because removing from Children while enumerating it throws.
                // Only Buttons are removed, and other children of the panel stay.
                var buttons = panel.Children.OfType<Button>().ToList();
                foreach (var button in buttons)
                {
                    panel.Children.Remove(button);
                }
            }
        }

        public virtual void RebuildAction()
        {
            
        }

        /// <summary>
        /// Registers the button for the required command with given specification.
        /// </summary>
        /// <param name="panelRegionName">Name of the panel's region the command should be 
        /// placed in. Use regions registered before in register stack panels method.</param>
        /// <param name="commandPath">Path to the command (binding path eq. SavePhotoCommand).</param>
        /// <param name="displayedContent">Content displayed on the button (eq. tooltip string).</param>
        /// <param name="buttonStyle">Style for the button.</param>
        /// <param name="requiredAccRights">The required access rights for the command to be visible.</param>
        public void RegisterButtonInRegion(string panelRegionName, string commandPath, 
            string displayedContent, Style buttonStyle, params AccessRights.AccessRight[] requiredAccRights)
        {
            // A region's list is created on first use, so buttons can be registered before or
            // after the panel is known.
            if (!registeredButtons.ContainsKey(panelRegionName))
                registeredButtons.Add(panelRegionName, new List<RegisterButton>());

            registeredButtons[panelRegionName].Add(new RegisterButton()
                { 
                    Button = PrepareButton(commandPath, displayedContent, buttonStyle),
                    RequiredAccesRights = requiredAccRights
                });
        }

        /// <summary>
        /// Registers the button in the given region.
        /// </summary>
        /// <param name="panelRegionName">Name of the panel region.</param>
        /// <param name="button">The already build button into which the command has been bounded.</param>
        /// <param name="requiredAccRights">The required access rights to see this button.</param>
        public void RegisterButtonInRegion(string panelRegionName, Button button,
            AccessRights.AccessRight[] requiredAccRights)
        {
            if (!registeredButtons.ContainsKey(panelRegionName))
                registeredButtons.Add(panelRegionName, new List<RegisterButton>());

            registeredButtons[panelRegionName].Add(new RegisterButton() { 
                Button = button,
                RequiredAccesRights = requiredAccRights
            });
        }

        /// <summary>
        /// Prepares the button giving it proper style, binding possition its content.
        /// </summary>
        /// <param name="commandPath">The command internal path.</param>
        /// <param name="displayedContent">The button content (for example tooltip string).</param>
        /// <param name="style">The button style.</param>
        /// <returns>Prepared button with proper style and binded command.</returns>
        private Button PrepareButton(string commandPath, string displayedContent,
            Style style)
        {
            var button = new Button()
            {
                Content = displayedContent
            };

            // There is no Source, so the command path resolves against the DataContext the button
            // inherits from the panel it is added to.
            var binding = new Binding()
            {
                Path = new System.Windows.PropertyPath(commandPath),
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };

            button.SetBinding(ButtonBase.CommandProperty, binding);
            button.Style = style;

            return button;
        }

        #endregion
    }
}
