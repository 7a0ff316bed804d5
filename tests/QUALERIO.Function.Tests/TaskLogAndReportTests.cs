/*
 * Tests three parts of the task library: a conflict record that gathers file system objects, the
 * exception logger, and XML serialization of a deleted-object report entry. Each test builds its
 * own inputs and checks the results through public members. The log test reads its output back
 * through a helper from the base test class.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using QUALERIO.Function.Task;
using QUALERIO.Function.Xml;
using Xunit;

namespace QUALERIO.Function.Tests
{
    public class TaskLogAndReportTests : LibraryTest
    {
        [Fact]
        public void ConflictsKeepEachObjectOnceAsSourceAndPerTask()
        {
            var conflicts = new ConflictedBaseTask();
            // A new conflict record reports no conflicts before anything is added.
            Assert.False(conflicts.HasConflicts);
            var first = new XmlFileSystemObject("/data/a.txt", XmlFileSystemObjectType.File, 3);
            var second = new XmlFileSystemObject("/data/b.txt", XmlFileSystemObjectType.File, 4);
            var task = new BaseTask();
            var otherTask = new BaseTask();

            conflicts.AddSourceConflictedSystemObject(first);
            // The same object is added twice, but the expected source list holds it only once.
            conflicts.AddSourceConflictedSystemObject(first);
            conflicts.AddTargetofConflict(task, first);
            conflicts.AddTargetofConflict(task, second);
            conflicts.AddTargetofConflict(task, second);
            // Each task's list drops duplicates and keeps the order of first addition. So
            // otherTask expects second, then first, and one object may appear under several tasks.
            conflicts.AddTargetofConflict(otherTask, second);
            conflicts.AddTargetofConflict(otherTask, first);

            Assert.Equal(new[] { first }, conflicts.SourceConflictedSystemObjects);
            Assert.True(conflicts.HasConflicts);
            Assert.Equal(new[] { first, second }, conflicts.TargetsOfConflict[task]);
            Assert.Equal(new[] { second, first }, conflicts.TargetsOfConflict[otherTask]);
        }

        [Fact]
        public void LoggedExceptionIsInTheDaysFileInTheLogFolder()
        {
            // A fresh GUID as the message lets the assertion match only this test's entry, not
            // older log text.
            string marker = Guid.NewGuid().ToString();
            LogClass.LogException(new InvalidOperationException(marker));
            // The expected text is the exception's full type name, a colon and the message, the
            // start of Exception.ToString().
            Assert.Contains("System.InvalidOperationException: " + marker, ReadLog());
        }

        [Fact]
        public void ReportEntryIsWrittenAndReadBack()
        {
            var entry = new XmlReportDeletedObject
            {
                ObjectName = "/data/a.txt", ObjectSize = "1.5 KB", AdditionalMessage = "locked", ObjectTime = "10:30", DiskId = 2, IsSubTask = true
            };
            var serializer = new XmlSerializer(typeof(XmlReportDeletedObject));
            var xml = new StringWriter();
            serializer.Serialize(xml, entry);
            // A round trip through a string checks that each property survives serialization.
            var read = (XmlReportDeletedObject)serializer.Deserialize(new StringReader(xml.ToString()));

            Assert.Contains("http://www.vendor.example/", xml.ToString());
            // Comparing tuples checks all six values in one assertion.
            Assert.Equal((entry.ObjectName, entry.ObjectSize, entry.AdditionalMessage, entry.ObjectTime, 2, true),
                         (read.ObjectName, read.ObjectSize, read.AdditionalMessage, read.ObjectTime, read.DiskId, read.IsSubTask));
        }
    }
}
