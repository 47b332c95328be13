/*
 * Builds a tree node's FullPath from its parent's FullPath, so a parent must get its path before
 * its children get theirs.
 */
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel;

namespace DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.Helper
{
    public static class XmlModelHelper
    {
        public static void SetFullPath(IXmlTreeModelNode node)
        {
            if(node.Parent != null)
            {
                // Child nodes append their name and version to the parent path. For example,
                // parent "Tools", Name "Runtime" and Version 2 give "Tools\Runtime[2]". Root nodes
                // get only their Name, with no version.
                node.FullPath = node.Parent.FullPath + @"\" + node.Name + "["+node.Version+"]";
            }
            else if(node.Parent == null)
            {
                node.FullPath = node.Name;
            }
        }
    }
}
