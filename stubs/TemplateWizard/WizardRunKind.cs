// Stand-in for Visual Studio's WizardRunKind enum (namespace Microsoft.VisualStudio.TemplateWizard,
// assembly Microsoft.VisualStudio.TemplateWizardInterface), which no package registry serves.
namespace Microsoft.VisualStudio.TemplateWizard
{
    /// <summary>
    /// What kind of template Visual Studio is running the wizard for.
    /// </summary>
    public enum WizardRunKind
    {
        AsNewItem,
        AsNewProject,
        AsMultiProject
    }
}
