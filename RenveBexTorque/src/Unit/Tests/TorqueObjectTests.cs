/*
 * Exercises the object database from start to finish. Objects and folders are registered, with the
 * current folder deciding where each one lands, and are then renamed, re-parented and tracked
 * through safe pointers and a set. The test then unregisters objects and asserts that every
 * reference to them is cleared: pointers read null, the folder tree holds neither the removed
 * object nor empty slots, and the set shrinks. Every check uses Assert.Fatal, so the first failing
 * condition stops the run.
 */
using System;
using System.IO.IsolatedStorage;
using RenveBex.Torque.Core;

namespace RenveBex.Torque.Unit.Tests
{
    class TorqueObjectTests : UnitTest
    {
        /// <summary>
        /// Walks the folder tree depth first, descending into each child that is itself a folder,
        /// and fails if any slot is null or still holds obj.
        /// </summary>
        private void searchForNullsInFolder( TorqueFolder folder, TorqueObject obj)
        {
            for( int i = 0; i < folder.GetNumObjects(); i++)
            {
                Assert.Fatal(folder.GetObject(i) != null, "doh");
                Assert.Fatal(folder.GetObject(i) != obj, "doh");

                if( folder.GetObject(i) is TorqueFolder)
                {
                    searchForNullsInFolder(folder.GetObject(i) as TorqueFolder, obj);
                }
            }
        }

        public override void Run()
        {
            TorqueObject obj1 = new TorqueObject();
            TorqueObject obj2 = new TorqueObject();
            TorqueObject obj3 = new TorqueObject();
            TorqueObject obj4 = new TorqueObject();

            obj1.Name = "obj1";

            TorqueFolder fld1 = new TorqueFolder();
            TorqueFolder fld2 = new TorqueFolder();
            TorqueFolder fld3 = new TorqueFolder();

            // Captured before CurrentFolder changes, so the later tree walks start from the top.
            TorqueFolder root = TorqueObjectDatabase.Instance.RootFolder;

            // Insert into database
            TorqueObjectDatabase.Instance.Register(obj1);
            TorqueObjectDatabase.Instance.Register(obj2);

            TorqueObjectDatabase.Instance.Register(fld1);
            // Objects registered from here until the reset go into fld1, and the folder asserts
            // below depend on that.
            TorqueObjectDatabase.Instance.CurrentFolder = fld1;

            TorqueObjectDatabase.Instance.Register(obj3);
            TorqueObjectDatabase.Instance.Register(obj4);
            TorqueObjectDatabase.Instance.Register(fld2);

            TorqueObjectDatabase.Instance.CurrentFolder = TorqueObjectDatabase.Instance.RootFolder;
            TorqueObjectDatabase.Instance.Register(fld3);

            // obj1 was named before Register and the rest after it, so both orders are covered.
            obj2.Name = "obj2";
            obj3.Name = "obj3";
            obj4.Name = "obj4";

            fld1.Name = "fld1";
            fld2.Name = "fld2";
            fld3.Name = "fld3";

            // Verify that the names are proper
            Assert.Fatal(obj1.Name == "obj1", "doh");
            Assert.Fatal(obj2.Name == "obj2", "doh");
            Assert.Fatal(obj3.Name == "obj3", "doh");
            Assert.Fatal(obj4.Name == "obj4", "doh");
            Assert.Fatal(fld1.Name == "fld1", "doh");
            Assert.Fatal(fld2.Name == "fld2", "doh");
            Assert.Fatal(fld3.Name == "fld3", "doh");

            // Check that the folders update.
            Assert.Fatal(obj1.Folder.IsRoot, "doh");
            Assert.Fatal(obj2.Folder.IsRoot, "doh");
            Assert.Fatal(fld1.Folder.IsRoot, "doh");
            Assert.Fatal(fld3.Folder.IsRoot, "doh");

            Assert.Fatal(obj3.Folder == fld1, "doh");
            Assert.Fatal(obj4.Folder == fld1, "doh");
            Assert.Fatal(fld2.Folder == fld1, "doh");

            // Move fld3 into fld2 and assert that the parent got updated
            fld3.Folder = fld2;
            Assert.Fatal(fld3.Folder == fld2, "doh");

            // Test safe pointers

            TorqueSafePtr<TorqueObject> p1 = new TorqueSafePtr<TorqueObject>();
            TorqueSafePtr<TorqueObject> p2 = new TorqueSafePtr<TorqueObject>();
            TorqueSafePtr<TorqueObject> p3 = new TorqueSafePtr<TorqueObject>();

            // fld3 now sits inside fld2, so unregistering fld2 is expected to clear p3 as well as
            // p2.
            p1.Object = obj1;
            p2.Object = fld2;
            p3.Object = fld3;

            TorqueObjectDatabase.Instance.Unregister(obj1);

            // Unregister must clear both the safe pointer and the object's folder link.
            Assert.Fatal(p1.Object == null, "doh");
            Assert.Fatal(obj1.Folder == null, "doh");
            searchForNullsInFolder(root, obj1);

            TorqueObjectDatabase.Instance.Unregister(fld2);

            // WAlk the database and verify that it all nulled correctly

            Assert.Fatal(p2.Object == null, "doh");
            Assert.Fatal(p3.Object == null, "doh");
            searchForNullsInFolder(root, fld2);



            TorqueSet set = new TorqueSet();

            // The set is registered while the root is current.
            TorqueObjectDatabase.Instance.Register(set);

            set.AddItem(obj2);
            set.AddItem(obj3);
            set.AddItem(obj4);

            // Unregistering obj2 should drop it from the set, taking the count from 3 to 2.
            Assert.Fatal(set.GetNumItems() == 3, "doh");

            TorqueObjectDatabase.Instance.Unregister(obj2);

            Assert.Fatal(set.GetNumItems() == 2, "doh");
            searchForNullsInFolder(root, obj2);

            // Only obj3 and obj4 may remain.
            foreach( TorqueObject u in set)
            {
                Assert.Fatal(u != obj2, "doh");
                Assert.Fatal(u == obj3 || u == obj4, "doh");
            }

        }
    }
}
