using System;
using System.Collections.Generic;

namespace QUALERIO.Function.Task
{
    /// <summary>
    /// A task of the eraser. Each new task registers itself in AllTasks under a new Guid; it is
    /// enabled only while the registration data says registered.
    /// </summary>
    public class BaseTask
    {
        public static readonly Dictionary<Guid, BaseTask> AllTasks = new Dictionary<Guid, BaseTask>();

        public BaseTask()
        {
            AllTasks.Add(Guid.NewGuid(), this);
            UpdateEnabledState();
        }

        public bool Enabled { get; private set; }

        /// <summary>
        /// Recomputes the enabled state from Constants.RegistrationData.
        /// </summary>
        public void UpdateEnabledState()
        {
            Enabled = Constants.RegistrationData.IsRegistered;
        }
    }
}
