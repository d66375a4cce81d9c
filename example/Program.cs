using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Persistence;
using NationalInstruments.VisionCommon;

namespace VisionCommon.Example
{
    /// <summary>
    /// Does the host's part for one panel file: upgrades it through the plug-in's namespace schema, loads it through the
    /// plug-in's factory methods and serializers, prints each VisionCommon element with its persisted properties, then
    /// prints the file as the host would save it.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: VisionCommon.Example.exe PANEL.xml");
                return 2;
            }
            XElement root;
            try
            {
                root = XElement.Load(args[0]);
            }
            catch (Exception e) when (e is IOException || e is XmlException || e is UnauthorizedAccessException)
            {
                Console.Error.WriteLine("cannot read {0}: {1}", args[0], e.Message);
                return 1;
            }

            var parser = new SourceFileParser(new[] { typeof(ToolbarControlModel).Assembly });
            IReadOnlyList<Element> elements;
            try
            {
                elements = parser.Load(ref root);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("cannot load {0}: {1}", args[0], e.GetBaseException().Message);
                return 1;
            }
            foreach (var element in elements.Where(element => element.XmlElementName.NamespaceName == VisionCommonNamespaceSchema.ParsableNamespaceName))
            {
                Console.WriteLine("{0} {1}", element.XmlElementName.LocalName, element.Identifier);
                foreach (var symbol in element.Symbols.Where(symbol => symbol.IsPersisted))
                {
                    var value = element.GetPropertyExpression(symbol)?.CurrentValue ?? element.DefaultValue(symbol);
                    Console.WriteLine("  {0} = {1}", symbol.Name, value is Element referenced ? referenced.Identifier : value);
                }
            }
            Console.WriteLine(parser.Save(root, elements));
            return 0;
        }
    }
}
