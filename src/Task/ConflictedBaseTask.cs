/*
 * Records the conflicts of one task: the file system objects on its own side, and for each other
 * task the objects it clashes with. Both collections are created lazily on the first add, so their
 * getters return null until then. Both add methods skip an object the collection already Contains.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using QUALERIO.Function.Xml;

namespace QUALERIO.Function.Task
{
    public class ConflictedBaseTask
    {
        private Collection<XmlFileSystemObject> _sourceConflictedSystemObjects = null;
        private Dictionary<BaseTask, Collection<XmlFileSystemObject>> _targetsOfConflict = null;
        public Collection<XmlFileSystemObject> SourceConflictedSystemObjects
        {
            get => _sourceConflictedSystemObjects;
        }
        public void AddSourceConflictedSystemObject(XmlFileSystemObject objectToAdd)
        {
            if (_sourceConflictedSystemObjects == null)
                _sourceConflictedSystemObjects = new Collection<XmlFileSystemObject>();

            if (!_sourceConflictedSystemObjects.Contains(objectToAdd))
                _sourceConflictedSystemObjects.Add(objectToAdd);

        }

        /// <summary>
        /// Only the targets count here, so a task that has source objects but no targets reports no
        /// conflicts.
        /// </summary>
        public bool HasConflicts
        {
            get
            {
                if (TargetsOfConflict == null)
                    return false;
                else
                    return TargetsOfConflict.Count>0;

            }
        }
        public Dictionary<BaseTask, Collection<XmlFileSystemObject>> TargetsOfConflict
        {
            get => _targetsOfConflict;
        }

        /// <summary>
        /// A task not yet in the dictionary gets a new collection holding just this object. For
        /// example, adding (T1, A), then (T1, A), then (T1, B) leaves T1 mapped to [A, B].
        /// </summary>
        public void AddTargetofConflict(BaseTask taskConflicted, XmlFileSystemObject fileSystemObjectConflicted)
        {
            if (_targetsOfConflict == null)
                _targetsOfConflict = new Dictionary<BaseTask, Collection<XmlFileSystemObject>>();
                 

            if (!_targetsOfConflict.ContainsKey(taskConflicted))
            {
                _targetsOfConflict.Add(taskConflicted, new Collection<XmlFileSystemObject>() { fileSystemObjectConflicted });
                return;
            }
            bool xmlFileObjectExist = _targetsOfConflict[taskConflicted].Contains(fileSystemObjectConflicted);
            if (!xmlFileObjectExist)
                _targetsOfConflict[taskConflicted].Add(fileSystemObjectConflicted);
        }


        /// <summary>
        /// This public field is not assigned anywhere in this class.
        /// </summary>
        public BaseTask SourceConflictBaseTask;
        
    }
}
