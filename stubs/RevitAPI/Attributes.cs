// Plain stand-in for the Revit 2020 API (a CAD host that can't be had here): attributes and the
// namespaces the add-in imports without using their types.
using System;

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode { Manual, ReadOnly }
    public enum RegenerationOption { Manual }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode) { Mode = mode; }
        public TransactionMode Mode { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RegenerationAttribute : Attribute
    {
        public RegenerationAttribute(RegenerationOption option) { Option = option; }
        public RegenerationOption Option { get; private set; }
    }
}

namespace Autodesk.Revit.ApplicationServices { public class Application { } }
namespace Autodesk.Revit.DB.Architecture { public class Placeholder { } }
namespace Autodesk.Revit.DB.Analysis { public class Placeholder { } }
namespace Autodesk.Revit.DB.Visual { public class Placeholder { } }
namespace Autodesk.Revit.UI.Selection { public class Placeholder { } }
namespace Autodesk.Revit.UI.Events { public class Placeholder { } }
