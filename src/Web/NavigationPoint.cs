/*
 * Builds a navigation tree from XML, where each element becomes a point whose display settings are
 * read from its attributes and whose child Point elements become nested points. Loading recurses
 * downward through the constructor that takes an XElement. The parent link is a new point built
 * from the parent element, not a reference to an already loaded point. RootParent walks these
 * parent links up to the top.
 */
using System.Collections.Generic;
using System.Web;
using System.Xml.Linq;
using WELVOVIO.Framework.Core.Extensions;

namespace WELVOVIO.Framework.Core.Web{
    public class NavigationPoint
    {
        public NavigationPoint()
        {
            Points=new List<NavigationPoint>();
        }

        public NavigationPoint(XElement node) : this(node, true)
        {
        }

        public NavigationPoint(XElement node, bool loadChildren) : this()
        {
            Points = new List<NavigationPoint>();
            Node = node;

            // A null node leaves every property at its default and Points as an empty list.
            if (node.IsNotNull())
            {
                this.Load(node, loadChildren);
            }
        }

        public string CssClass { get; set; }

        public string DisplayName { get; set; }

        public bool IsSelected { get; set; }

        public string Name { get; set; }

        public XElement Node { get; set; }

        public NavigationPoint Parent { get; set; }

        public List<NavigationPoint> Points { get; set; }

        public bool ShowOnFooter { get; set; }

        public bool ShowOnHeader { get; set; }

        public string Url { get; set; }

        public bool IsVisible { get; set; }

        public bool UsesUrlRewriteTitle { get; set; }

        public string GetCustomAttribute(string name){
            if(Node.IsNotNull()){
                // Without a Node the result is an empty string; otherwise the attribute value
                // comes through ValueOrEmpty.
                return Node.Attribute(name).ValueOrEmpty();
            }

            return "";
        }

        /// <summary>
        /// Returns null for a point with no parent, so a top-level point is not its own root.
        /// </summary>
        public NavigationPoint RootParent(){
            if(Parent != null){
                return GetRootParent(Parent);
            }

            return null;
        }

        /// <summary>
        /// Recurses up the Parent chain until it reaches a point with no parent. For A &gt; B &gt;
        /// C, C's RootParent passes B here, and the call returns A.
        /// </summary>
        private NavigationPoint GetRootParent(NavigationPoint parent){
            if(parent.Parent == null){
                return parent;
            }

            return GetRootParent(parent.Parent);
        }

        private void Load(XElement node, bool loadChildren)
        {
            IsSelected = false;
            DisplayName = node.Attribute("DisplayName").ValueOrEmpty();
            Name = node.Attribute("Name").ValueOrEmpty();
            Url = node.Attribute("Url").ValueOrEmpty();
            CssClass = node.Attribute("CssClass").ValueOrEmpty();
            // Each To<bool> call passes its own fallback: false for ShowOnFooter and
            // UsesUrlRewriteTitle, true for ShowOnHeader and Visible.
            ShowOnFooter = node.Attribute("ShowOnFooter").ValueOrEmpty().To<bool>(false);
            ShowOnHeader = node.Attribute("ShowOnHeader").ValueOrEmpty().To<bool>(true);
            IsVisible = node.Attribute("Visible").ValueOrEmpty().To<bool>(true);
            UsesUrlRewriteTitle = node.Attribute("UsesUrlRewriteTitle").ValueOrEmpty().To<bool>(false);

            // Only a parent element that has attributes becomes a Parent, so a bare container
            // element ends the chain. The parent is built without children, because loading them
            // would rebuild this point and loop without end.
            if (node.Parent != null && node.Parent.HasAttributes)
            {
                Parent = new NavigationPoint(node.Parent, false);
            }

            if (loadChildren)
            {
                // Only direct child elements named Point are loaded. Each child is built with its
                // own children, so the whole subtree is built.
                node.Elements("Point").ForEach(e => Points.Add(new NavigationPoint(e)));
            }
        }
    }
}
