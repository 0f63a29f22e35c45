/*
 * Payload for HelpViewActiveEvent that tells subscribers whether the help view is active.
 */
using SELBENOR.Goals.Infrastructure.Models;

namespace SELBENOR.Goals.Infrastructure.Events
{
    public class HelpEventArg
    {
        public bool IsHelpViewActive { get; set; }

        public HelpEventArg(bool isHelpViewActive)
        {
            IsHelpViewActive = isHelpViewActive;
        }
    }
}
