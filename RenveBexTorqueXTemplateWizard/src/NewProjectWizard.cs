/*
 * Sets the $multiprojectname$ replacement for a single-project template run and can log every
 * replacement key and value to a file. RunStarted sets the token and, when logging is on, opens
 * the writer that Log uses. RunFinished closes that writer, so Log only writes between those two
 * calls and otherwise does nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;

using EnvDTE;
using Microsoft.VisualStudio.TemplateWizard;

namespace RenveBex.TorqueX.TemplateWizard
{
    public class NewProjectWizard : IWizard
    {
        static bool EnableLogging = false;

        Dictionary<string, string> _replacements;
        StreamWriter _log;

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

        public void RunFinished()
        {
            if (_log != null)
            {
                _log.Dispose();
                // Nulled so that Log stops writing once the writer is disposed, and a second
                // RunFinished does not dispose it again.
                _log = null;
            }
        }

        public void RunStarted(object automationObject, Dictionary<string, string> replacementsDictionary, WizardRunKind runKind, object[] customParams)
        {
            _replacements = replacementsDictionary;

            // Uses the multi-project name when the multi-project wizard has set one. Otherwise the
            // project's own safe name is used, so templates can rely on $multiprojectname$ either
            // way.
            if (MultiProjectWizard.SafeProjectName != string.Empty)
            {
                replacementsDictionary["$multiprojectname$"] = MultiProjectWizard.SafeProjectName;
            }
            else
            {
                replacementsDictionary["$multiprojectname$"] = replacementsDictionary["$safeprojectname$"];
            }

            if (EnableLogging)
            {
                _log = new StreamWriter(@"c:\torquetemplatewiz.txt");
                // Each line is flushed as it is written, so the log keeps what was written even if
                // RunFinished is never reached.
                _log.AutoFlush = true;
                Log("New log started at: " + DateTime.Now.ToString());

                foreach (string key in replacementsDictionary.Keys)
                {
                    Log(key + " " + replacementsDictionary[key]);
                }
            }
        }

        public bool ShouldAddProjectItem(string filePath)
        {
            return true;
        }

        #endregion

        void Log(string message)
        {
            if (_log != null)
            {
                _log.WriteLine(message);
            }
        }
    }
}
