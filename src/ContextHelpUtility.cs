/*
 * Gathers the elements found under a logical tree root and registers each one with the shared
 * ContextHelp instance, so hovering over them starts its help timer.
 */
using System.Collections.Generic;
using System.Windows;

namespace NationalInstruments.VeriStand.CommonUI 
{
    public static class ContextHelpUtility
    {

        #region Methods

        public static void RegisterUIElementsForContextHelpInLogicalTree(DependencyObject dependencyObject)
        {
            System.Collections.Generic.List<UIElement> uiElementList = new System.Collections.Generic.List<UIElement>();
            LogicalTreeHelperUtil.IdentifyStaticUIdTagElementsRecursively(dependencyObject, uiElementList);
            // The first use of Instance creates the ContextHelp singleton.
            ContextHelp.Instance.RegisterUIElement(uiElementList);

        }

        #endregion
    }
}
