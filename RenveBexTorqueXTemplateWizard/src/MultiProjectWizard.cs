using System.Collections.Generic;

using EnvDTE;
using Microsoft.VisualStudio.TemplateWizard;

namespace RenveBex.TorqueX.TemplateWizard
{
    /// <summary>
    /// Multi-project wizard: keeps the solution's $safeprojectname$ for the length of the run so
    /// every project it creates gets that name as $multiprojectname$.
    /// </summary>
    public class MultiProjectWizard : IWizard
    {
        /// <summary>
        /// The multi-project run's safe name while it runs; empty otherwise, so a single-project
        /// run uses its own.
        /// </summary>
        public static string SafeProjectName = string.Empty;

        #region IWizard Members

        public void BeforeOpeningFile(ProjectItem projectItem)
        {
        }

        public void ProjectFinishedGenerating(Project project)
        {
        }

        public void ProjectItemFinishedGenerating(ProjectItem projectItem)
        {
        }

        /// <summary>
        /// Empties the name so a later single-project run uses its own $safeprojectname$.
        /// </summary>
        public void RunFinished()
        {
            SafeProjectName = string.Empty;
        }

        public void RunStarted(object automationObject, Dictionary<string, string> replacementsDictionary, WizardRunKind runKind, object[] customParams)
        {
            SafeProjectName = replacementsDictionary["$safeprojectname$"];
        }

        public bool ShouldAddProjectItem(string filePath)
        {
            return true;
        }

        #endregion
    }
}
