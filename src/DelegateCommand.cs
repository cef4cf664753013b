using System;
using System.Windows.Input;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// An implementation of ICommand.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Predicate<object> m_canExecute;
        private readonly Action<object> m_execute;
        private EventHandler m_canExecuteChanged;
		private readonly object m_eventlock = new object();
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="execute">When the command is executed, the method set here will be called.</param>
		public DelegateCommand(Action<object> execute)
            : this(execute, null) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="canExecute">A predicate that is true when the command can execute and false otherwise.</param>
        /// <param name="execute">When the command is executed, the method set here will be called.</param>
		public DelegateCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // canExecute may be null, meaning the command is always executable; execute may not.
            if (execute == null) { throw new ArgumentNullException("execute"); }
            m_execute = execute;
            m_canExecute = canExecute;
        }

        /// <summary>
        /// The class object uses the CommandManager’s RequerySuggested event to update the added functions’ canExecute state.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                // Each handler goes on both lists, so it is called on CommandManager requeries and
                // on RaiseCanExecuteChanged; the lock keeps the two lists changing together.
                lock (m_eventlock)
                {
                    CommandManager.RequerySuggested += value;
                    m_canExecuteChanged += value;
                }
            }
            remove
            {
                lock (m_eventlock)
                {
                CommandManager.RequerySuggested -= value;
                    m_canExecuteChanged -= value;
                }
            }
        }
        /// <summary>
        /// Checks the predicate on the command.
        /// </summary>
        /// <param name="parameter">The parameter passed to canExecute.</param>
        /// <returns>True if the command can execute, false otherwise.  Also returns true if there is no set predicate for the command.</returns>
        public bool CanExecute(object parameter)
        {
            return m_canExecute == null || m_canExecute(parameter);
        }

        /// <summary>
        /// Executes the method set to execute in the constructor.
        /// </summary>
        /// <param name="parameter">The parameter passed to the function to execute.</param>
        public void Execute(object parameter)
        {
            // CanExecute is not consulted here; the caller decides whether to check it first.
            m_execute(parameter);
        }

        /// <summary>
        /// Raises the CanExecuteChanged event, which has the effect of rechecking the predicate, if set.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            // Only handlers subscribed through CanExecuteChanged are called, with this command as
            // sender.
            if (m_canExecuteChanged != null)
                m_canExecuteChanged(this, EventArgs.Empty);
        }
    }
}
