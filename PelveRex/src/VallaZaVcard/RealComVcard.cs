/*
 * The code imports the vCard classes under two more namespace names, RealComVcard and
 * RealComVCard. These namespaces hold nothing: the class names resolve to the classes of
 * VallaZaVcard through the aliases in GlobalUsings.cs.
 */
namespace RealComVcard { }

namespace RealComVCard { }
