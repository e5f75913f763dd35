/*
 * Navigation target for GotoPage: page type, title and optional parameter.
 */
using System;

namespace GalviZa.Objects
{
    public class AppPage
    {
        public string Title { get; set; }
        public Type PageType { get; set; }
        public object Param { get; set; }
    }
}
