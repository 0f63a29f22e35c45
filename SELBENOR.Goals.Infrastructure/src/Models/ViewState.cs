/*
 * Whether a goal is shown expanded or collapsed; stored in GoalModel.ViewState.
 */
namespace SELBENOR.Goals.Infrastructure.Models
{
    public enum ViewState
    {
        Expanded,
        Collapsed
    }
}
