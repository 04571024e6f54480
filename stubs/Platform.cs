// Stand-in for the app server's contract and the task platform, which are not published. It signs
// nothing: templates are plain XML, and the worker writes each step's inputs as Name=Value.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using Autofac;
using CloudStairsClient.Model.TaskParameters;
using CloudStairsEndPointCore.Domain;
using CloudStairsEndPointCore.Domain.BusinessTasks.Template;
using CloudStairsFramework.Domain;

namespace ZalraVoAppServerDomain
{
  public interface IRemoteTaskRunner
  {
    void RunTaskSync(CancellationToken token, string taskRunTemplateXml, string configXml, Action<string> onOutput);
  }
}

namespace CloudStairsEndPointRuntime.ApplicationServices
{
  public class EndPointConfigContextService
  {
    private readonly IContainer _container;

    public EndPointConfigContextService(Action<ContainerBuilder> register)
    {
      var builder = new ContainerBuilder();
      builder.RegisterType<XmlExportImportService>().AsSelf();
      builder.RegisterType<TrustedXmlSigningService>().AsSelf();
      register(builder);
      _container = builder.Build();
    }

    public T GetObject<T>() => _container.Resolve<T>();
  }
}

namespace CloudStairsTaskParameters.Infrastructure
{
  public class TaskParametersComponentsRegistrar(ContainerBuilder builder)
  {
    public void RegisterInternalTypes() => builder.RegisterType<CloudStairsRuntimeCore.Domain.Services.TaskParametersConverter>().AsSelf();
  }
}

namespace CloudStairsRuntimeCore.Domain.Services
{
  public class TaskParametersConverter;
}

namespace CloudStairsEndPointRuntime.Domain.Worker.ErrorHandling
{
  public class WorkerErrorDefaultEscalationPolicy;
}

namespace CloudStairsEndPointCore.Domain
{
  public class TrustedXmlSigningService;

  public class XmlExportImportService
  {
    public string ExportToXml<T>(T value, TrustedXmlSigningService signingService)
    {
      var writer = new StringWriter();
      new XmlSerializer(typeof(T)).Serialize(writer, value);
      return writer.ToString();
    }

    public T ImportFromXml<T>(string xml, TrustedXmlSigningService signingService) =>
      (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(xml));
  }
}

namespace CloudStairsClient.Model.TaskParameters
{
  public class TaskParameters
  {
    public List<StepParameters> StepParameters { get; set; } = new();
  }

  public class StepParameters
  {
    public List<Variable> InputVariables { get; set; } = new();
  }

  public class Variable
  {
    [XmlAttribute] public string Name { get; set; }
    [XmlAttribute] public string Value { get; set; }
  }
}

namespace CloudStairsEndPointCore.Domain.BusinessTasks.Template
{
  public class TaskRunTemplate
  {
    public string TaskParametersXml { get; set; }
    [XmlIgnore] public TrustedTaskParameters TrustedTaskParameters { get; private set; }

    public void Initialize(TrustedXmlSigningService signingService, XmlExportImportService exportImportService) =>
      TrustedTaskParameters = new(exportImportService.ImportFromXml<TaskParameters>(TaskParametersXml, signingService));
  }

  public class TrustedTaskParameters(TaskParameters parameters)
  {
    public TaskParameters ToObjectModel() => parameters;
  }
}

namespace CloudStairsFramework.Domain
{
  public record TaskRuntimeCallbacks(Action<string> OnOutput, Action<string> OnEvent);
}

namespace CloudStairsWorker.Domain.WorkerServer
{
  public class WorkerServer
  {
    public interface ITaskRunner
    {
      void RunTaskSync(string taskRunTemplateXml, TaskRuntimeCallbacks callbacks);
    }
  }

  public class TaskWorkerRunner(XmlExportImportService exportImportService, TrustedXmlSigningService signingService) : WorkerServer.ITaskRunner
  {
    public void RunTaskSync(string taskRunTemplateXml, TaskRuntimeCallbacks callbacks)
    {
      var template = exportImportService.ImportFromXml<TaskRunTemplate>(taskRunTemplateXml, signingService);
      template.Initialize(signingService, exportImportService);
      foreach (var step in template.TrustedTaskParameters.ToObjectModel().StepParameters)
        foreach (var variable in step.InputVariables) callbacks.OnOutput($"{variable.Name}={variable.Value}");
      callbacks.OnEvent("Completed");
    }
  }
}
