// Stand-in for the instrument's prompt: a question to the user at the front panel, with two answers.
namespace Agilent.SA.InstInterfaces
{
    public interface IPromptService
    {
        /// <summary>True when the user chose the first answer.</summary>
        bool Ask(string message, string firstAnswer, string secondAnswer);
    }
}
