/*
 * CContactSearch imports these two namespaces but uses no type from them; they hold nothing and
 * only let its using lines stand.
 */
namespace CGlobalClass { }

namespace JalveDex.Framework.Common { }
