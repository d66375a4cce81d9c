// Stand-in for LabVIEW NXG's NationalInstruments.VI; not the real SDK.
using NationalInstruments.SourceModel;

namespace NationalInstruments.VI
{
    /// <summary>
    /// A VI of the new editor. Its changes are made in a transaction that is kept open.
    /// </summary>
    public class VirtualInstrument
    {
        private ITransaction _transaction;

        public VirtualInstrument()
        {
            _transaction = TransactionManager.BeginTransaction(nameof(VirtualInstrument), TransactionPurpose.NonUser);
        }

        public TransactionManager TransactionManager { get; } = new TransactionManager();

        /// <summary>
        /// Commits the changes made so far and opens a new transaction for the next ones.
        /// </summary>
        public void CommitAndBeginNewTransaction()
        {
            _transaction.Commit();
            _transaction.Dispose();
            _transaction = TransactionManager.BeginTransaction(nameof(VirtualInstrument), TransactionPurpose.NonUser);
        }
    }
}
