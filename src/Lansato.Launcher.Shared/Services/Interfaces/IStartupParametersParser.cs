/*
 * Contract for reading named parameters, and checking whether they appear, in an argument array.
 */
namespace Lansato.Launcher.Shared.Services.Interfaces
{
    public interface IStartupParametersParser
    {
        string GetParameterValue(string[] args, string name);
        bool ParameterExists(string[] args, string name);
    }
}
