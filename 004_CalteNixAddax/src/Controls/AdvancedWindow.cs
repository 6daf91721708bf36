using CalteNix.Addax.InterfaceTools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

using CalteNix.Addax.Service;
using CalteNix.Addax.Users;
using Microsoft.Expression.Interactivity.Core;
using System.Windows.Markup;
using System.Globalization;

namespace CalteNix.Addax.Controls
{
    /// <summary>
    /// Window version of the button registry. It also tracks open windows and wires entity view
    /// models to the window that shows them.
    /// </summary>
    public class AdvancedWindow : Window
    {
        #region Members ------

        public Dictionary<string, IList<RegisterButton>> registeredButtons;
        protected Dictionary<string, StackPanel> registeredStackPanels;

        protected List<Action> buildCommandActions;

        #endregion

        public AdvancedWindow()
        {
            registeredStackPanels = new Dictionary<string, StackPanel>();
            registeredButtons = new Dictionary<string, IList<RegisterButton>>();
            buildCommandActions = new List<Action>();

            this.Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag);
            // The window is registered in ApplicationContext while loaded and removed on Closed.
            this.Loaded += (obj, args) => { ApplicationContext.AddWindow(this); RebuildCommands(); };
            this.Closed += (obj, args) => ApplicationContext.RemoveWindow(this);
            this.DataContextChanged += (obj, args) =>
            {
                if (this.DataContext == null)
                    return;

                // Only the direct base type is checked. A generic base is named
                // "EntityViewModel`1", which matches, but a view model two levels below
                // EntityViewModel does not.
                var baseClassName = this.DataContext.GetType().BaseType.Name;

                if (baseClassName.Contains("EntityViewModel"))
                {
                    object dataContext = this.DataContext;
                    Type dctype = dataContext.GetType();
                    // Set Property Value
                    var propInfo = dctype.GetProperty("CloseAction");
                    propInfo.SetValue(dataContext, new Action(this.Close), null);
                    propInfo = dctype.GetProperty("DisplayingWindow");
                    propInfo.SetValue(dataContext, this, null);
                }
            };
        }

        #region Commands buttons building

        /// <summary>
        /// Builds the registered button in the regions if the given user has the rights to the command.
        /// </summary>
        private void BuildRegisteredCommands()
        {
            foreach (var panelRegionName in registeredStackPanels.Keys)
            {
                if (registeredButtons.ContainsKey(panelRegionName))
                {
                    foreach (var registeredCommand in registeredButtons[panelRegionName].Where(registeredCommand => AccessRights.AccessRightManager.VerifyAll(registeredCommand.RequiredAccesRights)))
                    {
                        registeredStackPanels[panelRegionName].Children.Add(registeredCommand.Button);
                    }
                }
            }

            // Extra build steps run after the buttons on every rebuild, so each action must be
            // safe to run more than once.
            foreach (var action in buildCommandActions)
            {
                action();
            }
        }

        /// <summary>
        /// Deletes and build the command buttons once again.
        /// </summary>
        public void RebuildCommands()
        {
            ClearBuildedCommands();
            // The order matters. The same Button instances are reused, so they must be cleared
            // before they are added again.
            BuildRegisteredCommands();            
        }

        /// <summary>
        /// Clears the builded commands - deletes all buttons from registered regions.
        /// </summary>
        private void ClearBuildedCommands()
        {
            foreach (var panel in registeredStackPanels.Values)
            {
                var buttons = panel.Children.OfType<Button>().ToList();
                foreach (var button in buttons)
                {
                    panel.Children.Remove(button);
                }
            }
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
        public void RegisterButtonInRegion(string panelRegionName,
            string commandPath, string displayedContent, Style buttonStyle, 
            AccessRights.AccessRight[] requiredAccRights,
            string visibilityBindPath = null,
            IValueConverter converter = null)
        {
            if (!registeredButtons.ContainsKey(panelRegionName))
                registeredButtons.Add(panelRegionName, new List<RegisterButton>());

            registeredButtons[panelRegionName].Add(new RegisterButton()
            {
                Button = PrepareButton(commandPath, displayedContent, buttonStyle, visibilityBindPath, converter),
                RequiredAccesRights = requiredAccRights
            });
        }

        /// <summary>
        /// Registers the button for the required command, visible to users holding the given
        /// access rights; with none given it is visible to everyone.
        /// </summary>
        public void RegisterButtonInRegion(string panelRegionName,
            string commandPath, string displayedContent, Style buttonStyle,
            params AccessRights.AccessRight[] requiredAccRights)
        {
            RegisterButtonInRegion(panelRegionName, commandPath, displayedContent, buttonStyle, requiredAccRights, null, null);
        }

        /// <summary>
        /// Prepares the button giving it proper style, binding possition its content.
        /// </summary>
        /// <param name="commandPath">The command internal path.</param>
        /// <param name="displayedContent">The button content (for example tooltip string).</param>
        /// <param name="style">The button style.</param>
        /// <returns>Prepared button with proper style and binded command.</returns>
        private Button PrepareButton(string commandPath, string displayedContent,
            Style style, string visibilityBindPath = null,
            IValueConverter converter = null)
        {
            var button = new Button()
            {
                Content = displayedContent
            };

            var commandBinding = new Binding()
            {
                Path = new System.Windows.PropertyPath(commandPath),
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };

            button.SetBinding(ButtonBase.CommandProperty, commandBinding);

            // Visibility follows a DataContext property when a path is given, and the converter
            // applies only to that binding.
            if (visibilityBindPath != null)
            {
                var visibilityBinding = new Binding()
                {
                    Path = new System.Windows.PropertyPath(visibilityBindPath),
                    Mode = BindingMode.OneWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };

                if (converter != null)
                    visibilityBinding.Converter = converter;

                button.SetBinding(Button.VisibilityProperty, visibilityBinding);

            }

            button.Style = style;

            return button;
        }

        #endregion
    }
}
