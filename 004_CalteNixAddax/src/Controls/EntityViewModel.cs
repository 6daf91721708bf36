/*
 * Base view model for windows that create or edit one entity. A derived class overrides
 * SaveCommandAction and PrintCommandAction. The save, print and cancel commands chain those
 * overrides with AfterSaveEntity and CloseAction. AdvancedWindow assigns CloseAction and
 * DisplayingWindow by reflection when it receives a data context whose base type name contains
 * EntityViewModel. CloseAction must be set this way, or by other code, before any command that
 * closes the window runs.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Entities;

using CalteNix.Addax.Helpers;
using CalteNix.Addax.Service;
using CalteNix.Addax.Printing;
using Microsoft.Expression.Interactivity.Core;
using Microsoft.Win32;

namespace CalteNix.Addax.Controls
{
    public class EntityViewModel<T> : NotifyObjectBase
        where T : Entity
    {
        #region Property Name Fields

        public const string CloseActionProperty = "CloseAction";
        public const string InEditModeProperty = "InEditMode";
        public const string CurrentEntityProperty = "CurrentEntity";
        public const string DisplayingWindowProperty = "DisplayingWindow";
        public const string InCreateModeProperty = "InCreateMode";

        #endregion

        #region Fields

        private Action closeAction;
        private bool inEditMode;
        private T currentEntity;
        private AdvancedWindow displayingWindow;
        private bool inCreateMode;

        #endregion

        #region Public properties

        /// <summary>
        /// A new model starts in create mode and editable; only SetEntityForEdit switches create
        /// mode off.
        /// </summary>
        public EntityViewModel()
        {
            InEditMode = true;
            InCreateMode = true;
        }

        /// <summary>
        /// Gets or sets the close action if the close command is invoked.
        /// </summary>
        public Action CloseAction
        {
            get { return closeAction; }
            set
            {
                closeAction = value;
                RaisePropertyChanged(CloseActionProperty);
            }
        }

        /// <summary>
        /// Gets or sets the current entity (document, wz etc.).
        /// </summary>
        public T CurrentEntity
        {
            get { return currentEntity; }
            set
            {
                currentEntity = value;
                RaisePropertyChanged(CurrentEntityProperty);

                // The hook runs only for a non-null entity, and only after listeners have been
                // told of the change, so clearing the entity skips it.
                if(value != null)
                    AfterSetEntityAction();
            }
        }

        #endregion

        /// <summary>
        /// Sets the chosen entity for edit.
        /// </summary>
        /// <param name="editEntity">The edit entity.</param>
        public void SetEntityForEdit(T editEntity)
        {
            // Create mode is cleared before the entity is assigned so that AfterSetEntityAction,
            // triggered by the setter, already sees edit mode.
            InCreateMode = false;
            CurrentEntity = editEntity;
        }

        /// <summary>
        /// Actions after successfuly saving the entity.
        /// </summary>
        public void AfterSaveEntity()
        {
            if (CurrentEntity != null)
            {
                // Create mode decides whether listeners receive an add notice or an edit notice
                // for the same saved entity.
                if (InCreateMode)
                    UpdatesNotifier.PublishAdd(CurrentEntity, true);
                else
                {
                    UpdatesNotifier.PublishEdit(CurrentEntity, true, false);
                }
            }

            // The save confirmation is shown only when a window has been assigned, for example by
            // AdvancedWindow when its data context is set.
            if (DisplayingWindow != null)
                InteractionHelper.ShowStatusWindow(DisplayingWindow, InteractionHelper.ConfirmationType.Save, null);
        }

        public bool InEditMode
        {
            get { return inEditMode; }
            set
            {
                inEditMode = value;
                RaisePropertyChanged(InEditModeProperty);
            }
        }

        public bool InCreateMode
        {
            get { return inCreateMode; }
            set
            {
                inCreateMode = value;
                RaisePropertyChanged(InCreateModeProperty);
            }
        }

        /// <summary>
        /// Action executed after setting the current entity - (to execute some initial actions.)
        /// </summary>
        public virtual void AfterSetEntityAction()
        {
            
        }

        /// <summary>
        /// Set by AdvancedWindow to itself; used as the owner of the status window after saving.
        /// </summary>
        public AdvancedWindow DisplayingWindow
        {
            get { return displayingWindow; }
            set
            {
                displayingWindow = value;
                RaisePropertyChanged(DisplayingWindowProperty);
            }
        }

        #region Commands

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // Each read of a command property builds a new ActionCommand, so bindings get a
                // fresh instance every time.
                return new ActionCommand(CloseCommandAction);
            }
        }

        /// <summary>
        /// Gets the save command.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                return new ActionCommand(() =>
                {
                    // A false result from the override keeps the window open and publishes
                    // nothing.
                    if (SaveCommandAction())
                    {
                        AfterSaveEntity();

                        CloseAction();
                    }
                });

            }
        }

        /// <summary>
        /// Gets the save and print command.
        /// </summary>
        public ICommand SaveAndPrintCommand
        {
            get
            {
                return new ActionCommand(() =>
                {
                    if (SaveCommandAction())
                    {
                        AfterSaveEntity();
                        // At this point the entity is already saved and published; a failed print
                        // only keeps the window open.
                        if (PrintCommandAction())
                        {
                            CloseAction();
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Gets the print command.
        /// </summary>
        public ICommand PrintCommand
        {
            get
            {
                return new ActionCommand(() =>
                {
                    if (PrintCommandAction())
                        CloseAction();
                });
            }
        }

        #endregion

        #region Implements view model logic---

        public virtual void CloseCommandAction()
        {
            // Declining the cancel confirmation leaves the window open and returns without calling
            // CloseAction.
            if (!InteractionHelper.ShowConfirmationQuestion("", InteractionHelper.ConfirmationType.Cancel))
                return;

            CloseAction();
        }

        /// <summary>
        /// The default save succeeds without doing anything, so the commands go straight to
        /// publishing and closing unless a derived class overrides it.
        /// </summary>
        public virtual bool SaveCommandAction()
        {
            return true;
        }

        /// <summary>
        /// The default print also reports success, so PrintCommand closes the window at once unless
        /// this is overridden.
        /// </summary>
        public virtual bool PrintCommandAction()
        {
            return true;
        }

        #endregion
    }
}
