/*
 * Backs the dialog that creates a user. It starts from a blank User, checks that login, first name
 * and surname are filled in, asks the user to confirm, and only then saves through the user
 * service.
 */
using System;
using System.Collections.Generic;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Service;
using CalteNix.Addax.Controls;

namespace CalteNix.Addax.Users.Views.ViewModels
{
    /// <summary>
    /// View model for UserEdit view.
    /// </summary>
    public class UserEditViewModel : EntityViewModel<User>
    {
        /// <summary>
        /// Instance of IUserService object.
        /// </summary>
        private readonly IUserService userService;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="userService">IUserService object.</param>
        public UserEditViewModel(IUserService userService)
        {
            // The password starts as an empty string, and the role and access-right lists start
            // empty rather than null.
            CurrentEntity = new User()
            {
                UserPassword = "",
                UserRoles = new List<Role>(),
                CombinedAccessRights = new List<Guid>(),
            };
            this.userService = userService;
        }

        /// <summary>
        /// Save command action.
        /// </summary>
        /// <returns>Value indicating if command successfully executed.</returns>
        public override bool SaveCommandAction()
        {
            // The checks run in order: login, first name, then surname. The first null or empty
            // field shows its warning and stops the save, so at most one warning appears per
            // attempt.
            if (string.IsNullOrEmpty(CurrentEntity.UserLogin))
            {
                InterfaceTools.InteractionHelper.ShowWarningMessage("Należy wpisać login tworzonego użytkownika.");
                return false;
            }
            if (string.IsNullOrEmpty(CurrentEntity.UserName))
            {
                InterfaceTools.InteractionHelper.ShowWarningMessage("Należy wpisać imię tworzonego użytkownika.");
                return false;
            }
            if (string.IsNullOrEmpty(CurrentEntity.UserSurname))
            {
                InterfaceTools.InteractionHelper.ShowWarningMessage("Należy wpisać nazwisko tworzonego użytkownika.");
                return false;
            }
            // If the user declines the confirmation, the method returns false and nothing is
            // saved.
            if (!InterfaceTools.InteractionHelper.ShowConfirmationQuestion("", InterfaceTools.InteractionHelper.ConfirmationType.Save))
                return false;

            // The method returns true only after SaveUser returns. An exception thrown by the
            // service is not caught here.
            userService.SaveUser(CurrentEntity);
            return true;
        }
    }
}
