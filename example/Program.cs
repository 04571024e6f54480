/*
 * Runs the bound task runner on the template and config files given as arguments, printing each
 * output line.
 */
#:project ../src/FennoNor.csproj
using FennoNor;
using Ninject;
using ZalraVoAppServerDomain;

new StandardKernel(new CloudStairsRunnerIoCBindings()).Get<IRemoteTaskRunner>()
  .RunTaskSync(CancellationToken.None, File.ReadAllText(args[0]), File.ReadAllText(args[1]), Console.WriteLine);
