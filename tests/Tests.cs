/*
 * Runs the bound remote task runner on the example template and checks its output lines in order.
 * The expected output shows that only the first xmlConfig input receives the config XML, and a
 * later one prints empty. A template with no xmlConfig input must throw.
 */
#:package xunit.v3@4.0.3
#:project ../src/FennoNor.csproj
using FennoNor;
using Ninject;
using Xunit;
using ZalraVoAppServerDomain;

public class CloudStairsRunnerTests
{
  /// <summary>
  /// Resolves the template from this test file's folder rather than from the working directory.
  /// </summary>
  static readonly string Template = File.ReadAllText(Path.Combine((string)AppContext.GetData("EntryPointFileDirectoryPath")!, "../example/template.xml"));

  static List<string> Run(string template)
  {
    var output = new List<string>();
    new StandardKernel(new CloudStairsRunnerIoCBindings()).Get<IRemoteTaskRunner>().RunTaskSync(CancellationToken.None, template, "<c a=\"1\" />", output.Add);
    return output;
  }

  [Fact]
  public void ConfigBecomesTheFirstStepsXmlConfig() =>
    Assert.Equal(["xmlConfig=<c a=\"1\" />", "greeting=hello", "xmlConfig="], Run(Template));

  [Fact]
  public void FirstStepWithoutXmlConfigThrows() =>
    Assert.Throws<InvalidOperationException>(() => Run(Template.Replace("xmlConfig", "other")));
}
