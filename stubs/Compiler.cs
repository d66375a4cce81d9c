// Stand-in for LabVIEW NXG's compiler services (NationalInstruments.Compiler, .Compiler.SemanticAnalysis) and its task helper
// (NationalInstruments.Core.AsyncHelpers); not the real SDK.
using System.Threading.Tasks;
using NationalInstruments.CommonModel;

namespace NationalInstruments.Compiler
{
    /// <summary>
    /// Tells a compile step that the compile was cancelled.
    /// </summary>
    public class CompileCancellationToken
    {
    }

    /// <summary>
    /// The name of a compilable definition; <see cref="Empty"/> names none.
    /// </summary>
    public sealed class CompilableDefinitionName
    {
        public static readonly CompilableDefinitionName Empty = new CompilableDefinitionName();
    }

    /// <summary>
    /// What type propagation offers a node while it sets its terminals' types.
    /// </summary>
    public interface ITypePropagationAccessor
    {
    }
}

namespace NationalInstruments.Compiler.SemanticAnalysis
{
    /// <summary>
    /// The target a definition is compiled for.
    /// </summary>
    public interface ISemanticAnalysisTargetInfo
    {
    }

    public static class SemanticAnalysisTools
    {
        /// <summary>
        /// Records an error on a terminal that must be wired and is not.
        /// </summary>
        public static void TestRequiredTerminalConnected(Terminal terminal)
        {
            if (terminal.ConnectedTerminal == null)
            {
                terminal.DfirMessages.Add("Required terminal '" + terminal.TerminalIdentifier + "' is not wired.");
            }
        }
    }
}

namespace NationalInstruments.Core
{
    public static class AsyncHelpers
    {
        public static Task CompletedTask => Task.CompletedTask;
    }
}
