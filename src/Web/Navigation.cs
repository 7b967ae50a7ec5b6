using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Xml;
using System.Xml.Linq;
using WELVOVIO.Framework.Core.Extensions;

namespace WELVOVIO.Framework.Core.Web
{
    public class Navigation
    {
        public const string SESSION_NAME = "Navigation";

        public NavigationPoint CurrentPoint { get; private set; }
        public string FileName { get; private set; }
        public NavigationPoint this[string name]
        {
            get
            {
                var points = Points.SelectRecursive(p => p.Points);
                return points.ToList().Where(p => p.Name.ToLower() == name.ToLower()).SingleOrDefault();
            }
            set
            {
                var points = Points.SelectRecursive(p => p.Points);
                var point = points.ToList().Where(p => p.Name.ToLower() == name.ToLower()).SingleOrDefault();
                if (point != null)
                {
                    var list = new[] { Points }.Concat(points.Select(p => p.Points)).First(l => l.Contains(point));
                    list[list.IndexOf(point)] = value;
                }
            }
        }
        public List<NavigationPoint> Points { get; private set; }
        /// <summary>
        /// Default Constructor
        /// </summary>
        public Navigation()
        {
            Points = new List<NavigationPoint>();
        }

        /// <summary>
        /// Create a new object using the set filename
        /// </summary>
        /// <param name="fileName"></param>
        public Navigation(string fileName) : this()
        {
            FileName = fileName;
            Load(fileName);
        }

        /// <summary>
        /// Redirects the user to the url of the first points navigation point.
        /// </summary>
        public void RedirectToFirstPage(Page page)
        {
            if (Points.Count > 0)
            {
                NavigationPoint point = Points[0];
                if (point.IsNotNull())
                    HttpContext.Current.Response.Redirect(page.ResolveUrl(point.Url));
            }
        }
        /// <summary>
        /// Removes all selections withing the navigation objects
        /// </summary>
        public void RemoveAllSelections()
        {
            Points.SelectRecursive(p => p.Points).ForEach(p => p.IsSelected = false);
        }
        /// <summary>
        /// Selects a nav point with the url given
        /// </summary>
        /// <param name="url"></param>
        /// <param name="includeRootParent">If true, the root parent will be selected. </param>
        public void SelectPoint(string url, bool includeRootParent = true)
        {
            RemoveAllSelections();
            CurrentPoint = null;

            var navPoint = Points.SelectRecursive(p => p.Points).Where(p => (p.Url.Substring(0, p.Url.IndexOf("?") > -1 ? p.Url.IndexOf("?") : p.Url.Length).ToLower() == string.Format("~{0}", url).ToLower() && !p.UsesUrlRewriteTitle) || (p.UsesUrlRewriteTitle && "~{0}".FormatLine(url).StartsWith(p.Url))).FirstOrDefault();

            if (navPoint != null)
            {
                NavigationPoint rootParent = navPoint.RootParent();
                if (includeRootParent && rootParent != null)
                    this[rootParent.Name].IsSelected = true;
                this[navPoint.Name].IsSelected = true;
                CurrentPoint = this[navPoint.Name];
                // Update the Navigation Object in session
                NavigationSession.Save(this);
            }
        }
        /// <summary>
        /// Sets the visibility of a NavPoint
        /// </summary>
        /// <param name="name">The name of the NavPoint to be set to visible or invisible</param>
        /// <param name="isVisible">True indicates that the NavPoint will be set to Visible. False indicates that it will not be visible.</param>
        public void SetPointVisibility(string name, bool isVisible)
        {
            var points = Points.SelectRecursive(p => p.Points);
            var point = points.Where(p => p.Name.ToLower() == name.ToLower()).FirstOrDefault();
            if (point != null)
                this[point.Name].IsVisible = isVisible;

            // Update the Navigation Object in session
            NavigationSession.Save(this);
        }

        /// <summary>
        /// Sets the visibility of a NavPoint
        /// </summary>
        /// <param name="name">The name of the NavPoint</param>
        /// <param name="isVisible">True sets the sibling points visible (not current point).  False sets the sibling points hidden (not current point).</param>
        public void SetSiblingPointVisibility(string name, bool isVisible)
        {
            var points = Points.SelectRecursive(p => p.Points);
            var point = points.Where(p => p.Name.ToLower() == name.ToLower()).FirstOrDefault();
            if (point != null)
            {
                var parent = point.Parent;
                if (parent != null)
                {
                    var parentPoints = Points.SelectRecursive(p => p.Points).Where(p => p.Name.ToLower() == parent.Name.ToLower()).FirstOrDefault().Points;
                    foreach (var childpoint in parentPoints)
                        this[childpoint.Name].IsVisible = childpoint.Name.ToLower() == point.Name.ToLower() ? true : isVisible;
                }
            }

            // Update the Navigation Object in session
            NavigationSession.Save(this);
        }

        [Obsolete("Please use NavigationSession.Clear()")]
        public static void Clear()
        {
            if (HttpContext.Current != null && HttpContext.Current.Session != null)
                HttpContext.Current.Session[SESSION_NAME] = null;
        }

        private void Load(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                using (XmlReader reader = XmlReader.Create(fileName, settings))
                {
                    XDocument xDoc = XDocument.Load(reader);
                    if (xDoc != null)
                        xDoc.Elements("NavigationPoints").Elements("Point").ForEach(e => Points.Add(new NavigationPoint(e)));
                }

                NavigationSession.Save(this);
            }
        }
    }
}
