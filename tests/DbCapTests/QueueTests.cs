/*
 * Tests the admin client's Queue without its UI. Plain-queue arrays from a live session, and
 * SQL-style column arrays built by hand, are fed through reflection to Queue's non-public
 * BuildData and BuildQueueFromSQLData. The resulting documents are then checked for error
 * messages, tag values and the state buckets they fall into. ProfileData and dbcStates are also
 * driven directly through SetData and AddStates. The constructor resets the shared server, so each
 * test starts from the shipped data.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DbCapAdmin;
using DbCapCommon;
using Xunit;

namespace DbCapTests
{
    /// <summary>
    /// The admin client's queue: how it reads the server's answers and sorts the documents into
    /// the tree's states.
    /// </summary>
    [Collection("Windows")]
    public class QueueTests
    {
        private ServerFixture m_server;

        public QueueTests(ServerFixture server)
        {
            m_server = server;
            m_server.Reset();
        }

        /// <summary>
        /// The target methods take the error message by ref, so it is appended as the last
        /// argument. Reflection writes the changed value back into the array, and it is copied into
        /// strerrmsg after the call. The method name must match exactly one non-public instance
        /// method of Queue, or GetMethod throws.
        /// </summary>
        private static bool Build(Queue queue, string method, ref string strerrmsg, params object[] args)
        {
            object[] all = new object[args.Length + 1];
            args.CopyTo(all, 0);
            all[args.Length] = strerrmsg;
            bool bres = (bool)typeof(Queue).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(queue, all);
            strerrmsg = (string)all[args.Length];
            return bres;
        }

        /// <summary>
        /// Builds a ProfileData from a flat list of values laid out as a server of the given
        /// version would send them.
        /// </summary>
        private static ProfileData Profile(int serverversion, params string[] fieldsandstates)
        {
            ProfileData profile = new ProfileData();
            profile.SetData(serverversion, fieldsandstates);
            return profile;
        }

        [Fact]
        public void PlainQueueAnswersMustKeepTheirShape()
        {
            object session = m_server.Connect();
            Array headers = null, docs = null, profiles = null;
            string strerrmsg = "";
            Assert.True(ClientIf.TryGetQueue(session, ref headers, ref docs, ref profiles, ref strerrmsg));
            // The Queue is built for version 111, the version the fixture's server reports.
            Queue queue = new Queue(111);
            Assert.True(Build(queue, "BuildData", ref strerrmsg, headers, docs, profiles), strerrmsg);
            Assert.Equal(headers.Length, queue.Count);

            string[] header = (string[])headers.Clone();
            string[] doc = (string[])docs.Clone();
            string[] profile = (string[])profiles.Clone();
            // Four corruptions follow, each undone before the next: a profile array of the wrong
            // length, an extra header value, an extra document value and an extra profile value.
            // Each one must produce its own message.
            Assert.False(Build(queue, "BuildData", ref strerrmsg, header, doc, new string[1]));
            Assert.Equal("Incorrect document data format, inconsistant collection sizes", strerrmsg);
            header[0] += "\nextra";
            Assert.False(Build(queue, "BuildData", ref strerrmsg, header, doc, profile));
            Assert.Equal("Incorrect queue data format, incorrect number of records", strerrmsg);
            header[0] = (string)headers.GetValue(0);
            doc[0] += "\nname";
            Assert.False(Build(queue, "BuildData", ref strerrmsg, header, doc, profile));
            Assert.Equal("Incorrect document data format, tags error", strerrmsg);
            doc[0] = (string)docs.GetValue(0);
            profile[0] += "\nname";
            Assert.False(Build(queue, "BuildData", ref strerrmsg, header, doc, profile));
            Assert.Equal("Incorrect profile format, field error", strerrmsg);
        }

        [Fact]
        public void SqlValuesMustMatchTheProfileFields()
        {
            // Two fields, A and B, of eight values each at version 111, followed by zero counts
            // for states, on-hold reasons and delete reasons.
            ProfileData twofields = Profile(111, "P", "Profile", "2", "A", "A", "1", "1", "0", "", "0", "0",
                "B", "B", "2", "2", "0", "", "0", "0", "0", "0", "0");
            ProfileData nofields = Profile(111, "P", "Profile", "0", "0", "0", "0");
            Queue queue = new Queue(111);
            string strerrmsg = "";
            // One document, id 7, in state 1 and not rejected; the trailing null columns are left
            // unset.
            object[] arrays = { new int[] { 7 }, new int[] { 1 }, new bool[] { false }, new string[] { "" }, new int[] { 1 },
                new int[] { 0 }, new string[] { "" }, new string[] { "01/02/2020 10:00:00" }, null, null, null, null, null, null };
            List<object> args = new List<object> { twofields };
            args.AddRange(arrays);
            // Document values are separated by form feeds, one per profile field, so "a\f12.5"
            // gives A the value a and B the value 12.5.
            args.Add(new string[] { "a\f12.5" });
            Assert.True(Build(queue, "BuildQueueFromSQLData", ref strerrmsg, args.ToArray()), strerrmsg);
            Assert.Equal("12.5", queue[0].Document.FindTag("B").Value);
            // A single value for two fields fails with the tags error; a profile with no fields
            // fails with its own message.
            args[args.Count - 1] = new string[] { "a" };
            Assert.False(Build(queue, "BuildQueueFromSQLData", ref strerrmsg, args.ToArray()));
            Assert.Equal("Incorrect document data format, tags error", strerrmsg);
            args[0] = nofields;
            Assert.False(Build(queue, "BuildQueueFromSQLData", ref strerrmsg, args.ToArray()));
            Assert.Equal("Incorrect document data format, tags error, zero fields", strerrmsg);
        }

        [Fact]
        public void DocumentsFallIntoFixedAndProfileStates()
        {
            // One field and one profile state: state 4, named Approve, with the on-hold name
            // Approval held. AddStates with "4" adds that state to the queue.
            ProfileData profile = Profile(109, "P", "Profile", "1", "A", "A", "1", "1", "0", "", "0", "0",
                "1", "4", "Approve", "Approval held", "0", "0");
            Queue queue = new Queue(111);
            queue.DbcStates.AddStates(profile.DbcStates, "4");
            // Each pair of state and reject flag maps to one bucket, as listed in expected. A
            // reject flag sends states 0, 1 and 3 to ON_HOLD but state 4 to ONHOLD4. State 2
            // counts as exported and state 3 as to be exported.
            int[] states = { 0, 0, 1, 1, 2, 3, 4, 4, 7, 3 };
            bool[] rejects = { false, true, false, true, false, false, false, true, false, true };
            string strerrmsg = "";
            string[] values = new string[states.Length];
            int[] ids = new int[states.Length];
            for (int i = 0; i < states.Length; i++) { ids[i] = i + 1; values[i] = "x"; }
            Assert.True(Build(queue, "BuildQueueFromSQLData", ref strerrmsg, profile, ids, states, rejects,
                new string[states.Length], new int[states.Length], new int[states.Length], new string[states.Length],
                new string[states.Length], null, null, null, null, null, null, values), strerrmsg);

            Assert.Equal(1, queue.BeingProcessedCount);
            // RejectedCount is 3 (documents 2, 4 and 10); document 8's on-hold state is counted on
            // state 4 instead.
            Assert.Equal(3, queue.RejectedCount);
            // State 7 is no state of the profile: it counts as to be checked.
            Assert.Equal(2, queue.ToBeCheckedCount);
            Assert.Equal(1, queue.ExportedCount);
            Assert.Equal(1, queue.ToBeExportedCount);
            Assert.Equal(1, queue.FindDbcState(4).TcbCount);
            Assert.Equal(1, queue.FindDbcState(4).OnHoldCount);

            string[] expected = { "BEING_PROCESSED", "ON_HOLD", "TO_BE_CHECKED", "ON_HOLD", "EXPORTED", "TO_BE_EXPORTED",
                "TBC4", "ONHOLD4", "TO_BE_CHECKED", "ON_HOLD" };
            string[] keys = { "BEING_PROCESSED", "ON_HOLD", "TO_BE_CHECKED", "EXPORTED", "TO_BE_EXPORTED", "TBC4", "ONHOLD4" };
            for (int i = 0; i < states.Length; i++)
            {
                foreach (string key in keys)
                {
                    // Each document must be a member of its expected key and of none of the other
                    // six.
                    Assert.True(queue.IsMember(key, queue[i]) == (key == expected[i]), "document " + (i + 1) + " in " + key);
                }
            }
        }

        [Fact]
        public void ProfileStatesAreShownOnlyWhenAllowed()
        {
            // A profile with no fields and two states, 4 and 5, each given as an id followed by
            // two names.
            ProfileData profile = Profile(109, "P", "Profile", "0", "2", "4", "a", "b", "5", "c", "d", "0", "0");
            dbcStates states = new dbcStates();
            states.AddStates(profile.DbcStates, "4, 5");
            // AddStates creates one entry per profile state; the list passed in only decides
            // visibility. A later call can make an existing entry visible without adding a second
            // one.
            Assert.Equal(2, states.Count);
            Assert.True(states.FindDbcStateEntry(4).Visible);
            Assert.False(states.FindDbcStateEntry("5").Visible);
            states.AddStates(profile.DbcStates, "5");
            Assert.Equal(2, states.Count);
            Assert.True(states.FindDbcStateEntry(5).Visible);
            Assert.Null(states.FindDbcStateEntry("x"));
        }

        [Fact]
        public void ProfileDataIsReadByServerVersion()
        {
            // At version 104 a field is five values, with the data type fourth and the hidden flag
            // fifth, followed only by the state count.
            ProfileData profile = Profile(104, "P", "Profile", "1", "A", "Amount", "3", "2", "1", "0");
            Assert.Equal("Amount", profile.Fields[0].DisplayName);
            Assert.Equal(2, profile.Fields[0].DataType);
            Assert.Equal(1, profile.Fields[0].Hidden);

            // At version 109 each list is a count followed by that many values: no states, one
            // on-hold reason and two delete reasons.
            profile = Profile(109, "P", "Profile", "1", "A", "Amount", "3", "2", "0", "##", "1", "0", "0",
                "1", "Query", "2", "Duplicate", "Wrong");
            Assert.Equal("##", profile.Fields[0].Pattern);
            Assert.Equal(new List<string> { "Query" }, profile.OnHoldReasons);
            Assert.Equal(new List<string> { "Duplicate", "Wrong" }, profile.DeleteReasons);
            // Below 109 the reasons are not read, and those already held stay.
            profile.SetData(108, new string[] { "Q", "Other", "0", "0" });
            // The name is still taken from the new data even though the reason lists are kept.
            Assert.Equal("Q", profile.Name);
            Assert.Equal(new List<string> { "Query" }, profile.OnHoldReasons);
        }
    }
}
