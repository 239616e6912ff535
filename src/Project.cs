namespace BelviRio
{
    /// <summary>
    /// The packer project that the registry page edits.
    /// </summary>
    class Project
    {
        private bool _IsModified;

        public bool IsModified
        {
            get { return _IsModified; }
        }

        /// <summary>
        /// Marks the project as modified.
        /// </summary>
        public void Modified()
        {
            _IsModified = true;
        }
    }
}
