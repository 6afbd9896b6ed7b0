using System;
using System.Collections.Generic;

using Microsoft.VisualStudio.TemplateWizard;

namespace RenveBex.TorqueX.TemplateWizard.Example
{
    /// <summary>
    /// Does Visual Studio's part: runs the wizard as a multi-project template, a new project and
    /// a new item would, and prints what each run produced.
    /// </summary>
    class WizardExample
    {
        static void Main()
        {
            Wizard solution = Start("multi-project RenveBexGame", WizardRunKind.AsMultiProject, "$safeprojectname$", "RenveBexGame");
            Start("  project Game", WizardRunKind.AsNewProject, "$safeprojectname$", "Game").RunFinished();
            Start("  project Content", WizardRunKind.AsNewProject, "$safeprojectname$", "Content").RunFinished();
            solution.RunFinished();
            Start("single project MyGame", WizardRunKind.AsNewProject, "$safeprojectname$", "MyGame").RunFinished();
            Start("new item Player", WizardRunKind.AsNewItem, "$safeitemname$", "Player").RunFinished();
        }

        /// <summary>
        /// Starts a run with one replacement, as Visual Studio would, and prints the
        /// $multiprojectname$ it produced and whether an item would be added.
        /// </summary>
        static Wizard Start(string label, WizardRunKind runKind, string token, string value)
        {
            Dictionary<string, string> replacements = new Dictionary<string, string>();
            replacements[token] = value;
            Wizard wizard = new Wizard();
            wizard.RunStarted(null, replacements, runKind, new object[0]);

            string name;
            if (!replacements.TryGetValue("$multiprojectname$", out name))
            {
                name = "(none)";
            }
            Console.WriteLine("{0}: $multiprojectname$ = {1}, ShouldAddProjectItem = {2}", label, name, wizard.ShouldAddProjectItem("Game.cs"));
            return wizard;
        }
    }
}
