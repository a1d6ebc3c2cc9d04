/*
 * Switches the game language to the ELanguageName in the notification body, and skips the switch
 * when it equals the saved language.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns.Command;
using Stars;

namespace LORVETRO
{
    public class LocalizationServiceCommand : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            var language = (ELanguageName)notification.Body;
            if (language != SaveService.Language)
            {
                LocalizationService.ChangeLanguage(language);
            }
        }
    }
}
