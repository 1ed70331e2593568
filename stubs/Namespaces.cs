// Plain stand-ins for outside libraries the add-in imports but never uses: the Excel interop
// (no registry here serves it) and PLPackClassLibrary. Each is only an empty namespace.
namespace Microsoft.Office.Interop.Excel { }
namespace PLPackClassLibrary { }
