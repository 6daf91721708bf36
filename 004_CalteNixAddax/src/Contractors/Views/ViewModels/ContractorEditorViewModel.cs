/*
 * Backs the contractor editor: a new editor starts with a blank contractor. SaveCommandAction
 * checks the name and NIP, then chooses between inserting, updating in place, or archiving and
 * re-inserting. When a record's data changes, the old row is not overwritten; the changed data
 * goes in as a new row and the old row is marked Archiwalny. UpdatesNotifier messages then tell
 * lists such as ClientList what was added and archived. IsValid is a static NIP check that returns
 * a warning text or null.
 */
using System.Text.RegularExpressions;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Service;
using System.Windows;
using CalteNix.Addax.Tools;

namespace CalteNix.Addax.Contractors.Views.ViewModels
{
    public class ContractorEditorViewModel : EntityViewModel<Contractor>
    {
        private readonly IContractorService contractorService;

        public ContractorEditorViewModel(IContractorService contractorService)
        {
            // New contractors default to the country Polska and the Klient type.
            CurrentEntity = new Contractor { Country = "Polska", ContractorType = ContractorTypes.Klient };
            this.contractorService = contractorService;
        }

        public override bool SaveCommandAction()
        {
            // Only null is rejected here; an empty name passes.
            if (CurrentEntity.Name == null)
            {
                InteractionHelper.ShowWarningMessage("Należy wprowadzić nazwę kontrahenta.");
                return false;
            }

            // A null NIP becomes empty, and an empty NIP skips validation. The service also finds
            // no match for an empty NIP, so a blank NIP always takes the branch with no existing
            // contractor.
            if (CurrentEntity.Nip == null) CurrentEntity.Nip = "";
            if (CurrentEntity.Nip != "")
            {
                var message = IsValid(CurrentEntity.Nip);
                if (message != null)
                {
                    // An invalid NIP only triggers a question; confirming keeps the NIP exactly as
                    // typed.
                    if (!InteractionHelper.ShowConfirmationQuestion(message, InteractionHelper.ConfirmationType.Custom))
                        return false;
                }

                    
            }
            Contractor existingContractor;
            {
                if(CurrentEntity.Nip!=null)
                    existingContractor = contractorService.GetActiveContractorByNip(CurrentEntity.Nip);
                else
                    existingContractor = null;
            }

            if (existingContractor != null)
            {
                // Nothing is written and no question is asked when the data already matches the
                // active record with this NIP.
                if (CurrentEntity.BusinessEquals(existingContractor)) return true;

                // Copying the type across lets the second check tell whether the type is the only
                // difference.
                existingContractor.ContractorType = CurrentEntity.ContractorType;
                if (CurrentEntity.BusinessEquals(existingContractor))
                {
                    if (!InteractionHelper.
                        ShowConfirmationQuestion("", InteractionHelper.
                                                          ConfirmationType.Save))
                        return false;
                    
                    // A change of type alone updates the existing row in place instead of
                    // archiving it.
                    contractorService.UpdateContractor(existingContractor);
                    return true;
                }
                // Only create mode asks before replacing; an edit replaces after the save
                // confirmation alone.
                if (InCreateMode)
                {
                    if (!InteractionHelper.ShowConfirmationQuestion(
                        "Kontrahent o wprowadzonym numerze NIP już istnieje w bazie. Czy należy go zastąpić?",
                        InteractionHelper.ConfirmationType.Custom))
                        return false;
                }
                // This is set before the confirmation; if the user declines, the change stays only
                // on this detached object, which is then dropped.
                existingContractor.ContractorType = ContractorTypes.Archiwalny;
                if (!InteractionHelper.
                         ShowConfirmationQuestion("", InteractionHelper.
                                                          ConfirmationType.Save))
                    return false;
                // Clearing the Id makes the edited data save as a new row, while the matching
                // record, and the edited one when it is another, are kept as archived copies.
                var original = !InCreateMode && CurrentEntity.Id != existingContractor.Id
                    ? contractorService.GetContractorById(CurrentEntity.Id.GetValueOrDefault()) : null;
                CurrentEntity.Id = null;
                contractorService.SaveUpdateContractors(CurrentEntity, existingContractor);
                // These messages make lists add the new row and drop the archived one.
                UpdatesNotifier.PublishAdd(CurrentEntity);
                UpdatesNotifier.PublishEdit((existingContractor));
                // original is loaded only when the edited record is not the NIP match, for example
                // after an edited contractor's NIP is changed to one already in use. That record
                // is archived as well, in a separate transaction.
                if (original != null)
                {
                    original.ContractorType = ContractorTypes.Archiwalny;
                    contractorService.UpdateContractor(original);
                    UpdatesNotifier.PublishEdit(original);
                }
            }
            else
            {
                if (!InteractionHelper.
                         ShowConfirmationQuestion("", InteractionHelper.
                                                          ConfirmationType.Save))
                    return false;
                // A new contractor with an unused NIP is inserted directly, and no add message is
                // published from this branch.
                if (InCreateMode)
                {
                    contractorService.SaveContractor(CurrentEntity);
                    return true;
                }
                var storedContractor = contractorService.GetContractorById(CurrentEntity.Id.GetValueOrDefault());
                // If BusinessEquals still holds, the same row is updated in place; otherwise the
                // stored row is archived and the edited data is inserted as a new row, as in the
                // branch above.
                if (CurrentEntity.BusinessEquals(storedContractor))
                {
                    contractorService.UpdateContractor(CurrentEntity);
                    return true;
                }

                storedContractor.ContractorType = ContractorTypes.Archiwalny;
                CurrentEntity.Id = null;
                contractorService.SaveUpdateContractors(CurrentEntity, storedContractor);
                UpdatesNotifier.PublishAdd(CurrentEntity);
                UpdatesNotifier.PublishEdit(storedContractor);
            }
            return true;
        }
        public LocalizedEnumSource<ContractorTypes> ContractorComboTypes
        {
            // A new source is built on every read, using the LanguageManager application resource,
            // with Polfabrykat as the only value passed.
            get { return new LocalizedEnumSource<ContractorTypes>(
                Application.Current.Resources["LanguageManager"] as LanguageManager,
                new[] { ContractorTypes.Polfabrykat,
                }, false); }
        }
        /// <summary>
        /// Returns null for a valid NIP and a ClientStrings warning otherwise. Null, or anything
        /// other than exactly ten digits, gives the format warning. Otherwise the first nine digits
        /// are multiplied by the weights and summed, and the sum mod 11 must equal the tenth digit,
        /// so a remainder of 10 never matches. Example: 1111111111 sums to 45, and 45 mod 11 is 1,
        /// which equals the last digit, so it is valid. 1234567890 sums to 230, remainder 10, so it
        /// fails.
        /// </summary>
        public static string IsValid(string value)
        {
            var teststring = value;
            int[] weights = {6, 5, 7, 2, 3, 4, 5, 6, 7};
            if (teststring == null || !Regex.IsMatch(teststring, "^[\\d]{10}$"))
                return ClientStrings.NipFormatWarning;
            var sum = 0;
            for (var i = 8; i >= 0; i--)
                sum += weights[i]*int.Parse(teststring.Substring(i, 1));

            if ((sum%11 != 10) && (sum%11 == int.Parse(teststring.Substring(9, 1)))) return null;
            return ClientStrings.NipChecksumWarning;
        }
    }
}
