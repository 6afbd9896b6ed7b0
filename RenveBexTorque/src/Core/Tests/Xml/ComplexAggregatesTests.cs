using System;

using Microsoft.Xna.Framework;

using RenveBex.Torque.Core.Xml;
using RenveBex.Torque.Unit;
using RenveBex.Torque.Util;

namespace RenveBex.Torque.Core.Tests.Xml
{
    /// <summary>
    /// These currently are a little peculiar, we are essentially testing
    /// the built in types code which isn't really where the stress is with
    /// respect to our implementation.
    /// </summary>
    class ComplexAggregatesTests : UnitTest
    {
        public override void Run()
        {
            FirstStruct firstStruct = new FirstStruct();
            // The non-ASCII characters check that the value comes back unchanged, not just plain
            // ASCII text.
            firstStruct.firstString = "Everyone ÜÖè æ";

            XmlDocument document = new XmlDocument();
            document.Read(firstStruct, "firstStruct");

            // The field is expected to appear as an attribute on the node, under the field's own
            // name.
            Assert.Fatal(document.Node.Attributes.Get("firstString") == firstStruct.firstString, "Attribute should be the same.");
        }

        struct FirstStruct
        {
            public string firstString;
        }

    }
}
