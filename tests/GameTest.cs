using System;
using System.IO;
using System.Linq;
using System.Reflection;
using PlayFab;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh save folder and runs the example as a new process would.
public abstract class GameTest
{
    protected static StringWriter Output;

    protected GameTest() => Environment.SetEnvironmentVariable("GAME_SAVE_DIR", Directory.CreateTempSubdirectory().FullName);

    // Starts the program afresh (the scripts' static state as at a new start), feeds it the
    // commands and returns all it printed.
    protected static string Run(params string[] commands)
    {
        foreach (var t in typeof(MainMenuScript).Assembly.GetTypes().Append(typeof(PlayFabClientAPI)))
            foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsInitOnly && !f.IsLiteral))
                f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        Console.SetOut(Output = new StringWriter());
        Console.SetIn(new StringReader(string.Join("\n", commands)));
        Example.Main();
        return Output.ToString();
    }

    protected static string LastScreen(string output) => output[output.LastIndexOf("== ")..];

    protected static string[] SignUp(string name, string mail, string pass) =>
        new[] { "type InputFieldName " + name, "type InputFieldMail " + mail, "type InputFieldPass " + pass, "click CallRegister" };

    protected static string[] LogIn(string mail, string pass) =>
        new[] { "click StartSignUpToLogin", "type InputLoginFieldMail " + mail, "type InputLoginFieldPass " + pass, "click CallLogin" };
}
