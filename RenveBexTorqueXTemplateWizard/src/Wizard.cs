/*
 * Acts as the template's single wizard and hands each IWizard call to an inner wizard chosen per
 * run from the run kind. RunStarted must come first, because it creates that inner wizard. Later
 * calls are forwarded only while an inner wizard exists, and RunFinished discards it.
 */
using System.Collections.Generic;
using Microsoft.VisualStudio.TemplateWizard;
using EnvDTE;
using EnvDTE80;


namespace RenveBex.TorqueX.TemplateWizard
{
	/// <summary>
	/// Delegates to either the new project or new multiproject wizard for
	/// custom processing
	/// </summary>
    public class Wizard : IWizard
    {
        /// <summary>
        /// Null before RunStarted, after RunFinished, and for any run kind other than multi-project
        /// or new project, such as an item template run.
        /// </summary>
        IWizard _wiz;

        #region IWizard Members

        public void BeforeOpeningFile(ProjectItem projectItem)
        {
            if (_wiz != null)
            {
                _wiz.BeforeOpeningFile(projectItem);
            }
        }

        public void ProjectFinishedGenerating(Project project)
        {
            if (_wiz != null)
            {
                _wiz.ProjectFinishedGenerating(project);
            }
        }

        public void ProjectItemFinishedGenerating(ProjectItem projectItem)
        {
            if (_wiz != null)
            {
                _wiz.ProjectItemFinishedGenerating(projectItem);
            }
        }

        public void RunFinished()
        {
            if (_wiz != null)
            {
                _wiz.RunFinished();
            }
            // Cleared so that a later run on this instance starts without the previous inner
            // wizard.
            _wiz = null;
        }

        public void RunStarted(object automationObject, Dictionary<string, string> replacementsDictionary, WizardRunKind runKind, object[] customParams)
        {
            if (runKind == WizardRunKind.AsMultiProject)
            {
                _wiz = new MultiProjectWizard();
            }
            else if (runKind == WizardRunKind.AsNewProject)
            {
                _wiz = new NewProjectWizard();
            }            
            
            if (_wiz != null)
            {
                _wiz.RunStarted(automationObject, replacementsDictionary, runKind, customParams);
            }
        }

        public bool ShouldAddProjectItem(string filePath)
        {
            // With no inner wizard every item is added; otherwise the inner wizard decides.
            return _wiz == null || _wiz.ShouldAddProjectItem(filePath);
        }

        #endregion
    }
}
