// Stand-in for Visual Studio's IWizard interface (namespace Microsoft.VisualStudio.TemplateWizard,
// assembly Microsoft.VisualStudio.TemplateWizardInterface), which no package registry serves.
using System.Collections.Generic;

using EnvDTE;

namespace Microsoft.VisualStudio.TemplateWizard
{
    /// <summary>
    /// The callbacks Visual Studio makes on a template wizard while it creates a project or item.
    /// </summary>
    public interface IWizard
    {
        void BeforeOpeningFile(ProjectItem projectItem);

        void ProjectFinishedGenerating(Project project);

        void ProjectItemFinishedGenerating(ProjectItem projectItem);

        void RunFinished();

        void RunStarted(object automationObject, Dictionary<string, string> replacementsDictionary, WizardRunKind runKind, object[] customParams);

        bool ShouldAddProjectItem(string filePath);
    }
}
