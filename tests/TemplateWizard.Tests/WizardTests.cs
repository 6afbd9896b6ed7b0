/*
 * Tests how the wizard fills "$multiprojectname$" in the replacement dictionary. A new project run
 * alone gets its own safe name. Project runs made while a multi-project run is started but not yet
 * finished get that solution's name instead. A new item run leaves the dictionary unchanged, and a
 * new project run without "$safeprojectname$" throws.
 */
using System.Collections.Generic;

using Microsoft.VisualStudio.TemplateWizard;
using RenveBex.TorqueX.TemplateWizard;
using Xunit;

namespace TemplateWizard.Tests
{
    /// <summary>
    /// Runs the wizard as Visual Studio does; every run is finished so the static name is left empty.
    /// </summary>
    public class WizardTests
    {
        static Dictionary<string, string> Replacements(string safeProjectName)
        {
            return new Dictionary<string, string> { { "$safeprojectname$", safeProjectName } };
        }

        static Dictionary<string, string> Run(WizardRunKind runKind, string safeProjectName)
        {
            // The dictionary handed in is returned, so callers read whatever RunStarted wrote into
            // it.
            Dictionary<string, string> replacements = Replacements(safeProjectName);
            Wizard wizard = new Wizard();
            // No IDE automation object and no custom parameters are passed, so the wizard works
            // from the replacements alone.
            wizard.RunStarted(null, replacements, runKind, new object[0]);
            wizard.RunFinished();
            return replacements;
        }

        [Fact]
        public void NewProjectGetsItsOwnName()
        {
            Assert.Equal("Game", Run(WizardRunKind.AsNewProject, "Game")["$multiprojectname$"]);
        }

        [Fact]
        public void MultiProjectNamesEachProjectUntilItFinishes()
        {
            Wizard solution = new Wizard();
            // This run stays open until RunFinished below, so both project runs in between take
            // "Solution".
            solution.RunStarted(null, Replacements("Solution"), WizardRunKind.AsMultiProject, new object[0]);
            Assert.Equal("Solution", Run(WizardRunKind.AsNewProject, "Game")["$multiprojectname$"]);
            Assert.Equal("Solution", Run(WizardRunKind.AsNewProject, "Content")["$multiprojectname$"]);
            solution.RunFinished();

            // Once the solution run has finished, a new project falls back to its own name.
            Assert.Equal("Single", Run(WizardRunKind.AsNewProject, "Single")["$multiprojectname$"]);
        }

        [Fact]
        public void NewItemHasNoDelegate()
        {
            Dictionary<string, string> replacements = Replacements("Game");
            Wizard wizard = new Wizard();
            wizard.RunStarted(null, replacements, WizardRunKind.AsNewItem, new object[0]);
            wizard.BeforeOpeningFile(null);
            wizard.ProjectFinishedGenerating(null);
            wizard.ProjectItemFinishedGenerating(null);
            Assert.True(wizard.ShouldAddProjectItem("Player.cs"));
            wizard.RunFinished();

            // xUnit compares the dictionaries by content, so any key the wizard added or changed
            // would fail this check.
            Assert.Equal(Replacements("Game"), replacements);
        }

        [Fact]
        public void NewProjectWithoutSafeNameThrows()
        {
            Wizard wizard = new Wizard();
            // The empty dictionary has no "$safeprojectname$" entry.
            Assert.Throws<KeyNotFoundException>(() => wizard.RunStarted(null, new Dictionary<string, string>(), WizardRunKind.AsNewProject, new object[0]));
        }
    }
}
