// Stand-in for Spring.NET's Spring.Core, which the package registry does not serve: only the members
// that the services call. The context is the "spring/objects" section of the exe's config file; each
// <object id="..." type="..."/> in it is created once, on the first GetContext().
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Xml;

namespace Spring.Context.Support
{
    /// <summary>
    /// Holds the context built from the config file.
    /// </summary>
    public static class ContextRegistry
    {
        private static readonly object syncRoot = new object();

        private static IApplicationContext context;

        /// <summary>
        /// Builds the context on the first call; a type that cannot be created throws and nothing is kept.
        /// </summary>
        public static IApplicationContext GetContext()
        {
            lock (syncRoot)
            {
                if (context == null)
                {
                    var section = ConfigurationManager.GetSection("spring/objects") as XmlNode;
                    if (section == null)
                    {
                        throw new ConfigurationErrorsException("No spring/objects section in the configuration file.");
                    }
                    context = new ConfiguredApplicationContext(section);
                }
                return context;
            }
        }
    }

    /// <summary>
    /// Hands the section's XML to <see cref="ContextRegistry"/>.
    /// </summary>
    public class DefaultSectionHandler : IConfigurationSectionHandler
    {
        public object Create(object parent, object configContext, XmlNode section)
        {
            return section;
        }
    }

    internal class ConfiguredApplicationContext : IApplicationContext
    {
        private readonly Dictionary<string, object> objects = new Dictionary<string, object>();

        internal ConfiguredApplicationContext(XmlNode section)
        {
            foreach (XmlNode node in section.ChildNodes)
            {
                if (node is XmlElement element && element.LocalName == "object")
                {
                    objects[element.GetAttribute("id")] = Activator.CreateInstance(Type.GetType(element.GetAttribute("type"), true));
                }
            }
        }
    }
}
