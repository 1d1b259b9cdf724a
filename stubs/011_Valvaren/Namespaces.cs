// Stand-in for a namespace of the original DLL that part 011's managed bridge names in its using directives
// (PropertyPagePresenterHelper, UserPreferencesDynamicPanelHelper); none of its types is used yet.
namespace Valvaren.Hrs.Core
{
}
