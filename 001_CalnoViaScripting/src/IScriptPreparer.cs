/*
 * Contract for turning raw script text into the form that is compiled and run.
 */
namespace CalnoVia.Scripting;

public interface IScriptPreparer
{
    string Prepare(string script);
}
