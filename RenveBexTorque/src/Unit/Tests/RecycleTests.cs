/*
 * Exercises an object pool and measures struct assignment. Run first calls TestRecycler, which
 * seeds the pool with 20 instances of each of two small types, then repeatedly takes objects out
 * and hands them back in a mixed order. It then calls TestStructCopy, which checks that assigning
 * one struct to another copies every field and afterwards times a loop of bare assignments. Run
 * prints the millisecond counts returned by the two copy methods.
 */
namespace RenveBex.Torque.Unit.Tests
{
    using System;

    using Core;

    using Util;

    using Microsoft.Xna.Framework;

    internal class RecycleTests : UnitTest
    {
        /// <summary>
        /// Implements the pooler's reset interface, while RecycleClass2 has a public Reset method
        /// without implementing it, so the pool sees one type of each kind.
        /// </summary>
        private class RecycleClass1 : ObjectPooler.IResetable
        {
            public void Reset()
            {
            }

            public float f1 = 0.0f, f2 = 0.0f;
            public int i1 = 0, i2 = 0;
        }

        private class RecycleClass2
        {
            public void Reset()
            {
            }

            public float f1 = 0.0f, f2 = 0.0f;
            public int i1 = 0, i2 = 0;
            public string s1 = string.Empty;
        }

        /// <summary>
        /// Drives the pool with a fixed pattern; nothing is asserted, so the test only fails if the
        /// pooler itself throws.
        /// </summary>
        private void TestRecycler(int iterations)
        {
            // Seeds the pool with 20 instances of each type before any CreateObject call.
            for (int i = 0; i < 20; i++)
            {
                ObjectPooler.RecycleObject( new RecycleClass1() );
                ObjectPooler.RecycleObject( new RecycleClass2() );
            }

            // Each iteration takes 4 RecycleClass1 and 8 RecycleClass2 objects, then returns all
            // 12 in an order that interleaves the two types.
            for (int i = 0; i < iterations; i++)
            {
                RecycleClass1 c11 = ObjectPooler.CreateObject<RecycleClass1>();
                RecycleClass1 c12 = ObjectPooler.CreateObject<RecycleClass1>();
                RecycleClass1 c13 = ObjectPooler.CreateObject<RecycleClass1>();
                RecycleClass1 c14 = ObjectPooler.CreateObject<RecycleClass1>();

                RecycleClass2 c21 = ObjectPooler.CreateObject<RecycleClass2>();
                RecycleClass2 c22 = ObjectPooler.CreateObject<RecycleClass2>();
                RecycleClass2 c23 = ObjectPooler.CreateObject<RecycleClass2>();
                RecycleClass2 c24 = ObjectPooler.CreateObject<RecycleClass2>();

                RecycleClass2 c25 = ObjectPooler.CreateObject<RecycleClass2>();
                RecycleClass2 c26 = ObjectPooler.CreateObject<RecycleClass2>();
                RecycleClass2 c27 = ObjectPooler.CreateObject<RecycleClass2>();
                RecycleClass2 c28 = ObjectPooler.CreateObject<RecycleClass2>();

                ObjectPooler.RecycleObject( c11 );
                ObjectPooler.RecycleObject( c21 );
                ObjectPooler.RecycleObject( c22 );
                ObjectPooler.RecycleObject( c12 );
                ObjectPooler.RecycleObject( c23 );
                ObjectPooler.RecycleObject( c13 );
                ObjectPooler.RecycleObject( c24 );
                ObjectPooler.RecycleObject( c25 );
                ObjectPooler.RecycleObject( c26 );
                ObjectPooler.RecycleObject( c14 );
                ObjectPooler.RecycleObject( c27 );
                ObjectPooler.RecycleObject( c28 );
            }
        }

        private class CopyClass
        {
            private float _p1;
            public float P1
            {
                get { return _p1; }
                set { _p1 = value; }
            }
            
            private float _p2;
            public float P2
            {
                get { return _p2; }
                set { _p2 = value; }
            }
            
            private Vector3 _vec;
            public Vector3 Vec
            {
                get { return _vec; }
                set { _vec = value; }
            }
            
            private string _str;
            public string Str
            {
                get { return _str; }
                set { _str = value; }
            }
        }

        /// <summary>
        /// Value-type counterpart of CopyClass; assignment copies all four fields, with Str copying
        /// only the string reference.
        /// </summary>
        private struct CopyStruct
        {
            public float P1;
            public float P2;
            public Vector3 Vec;
            public string Str;
        }

        private uint TestClassCopy( int iterations )
        {
            return 0;
        }

        /// <summary>
        /// Checks field-by-field copying first, then times assignments alone, and returns the
        /// elapsed milliseconds.
        /// </summary>
        private uint TestStructCopy( int iterations )
        {
            CopyStruct s1 = new CopyStruct();
            CopyStruct s2 = new CopyStruct();
            Vector3 v = new Vector3(1, 2, 3);

            // s2 is set to values different from s1 on every pass, so an assertion fails if any
            // field is not carried over by the assignment.
            for (int i = 0; i < iterations; i++)
            {
                s1.P1 = 1;
                s1.P2 = 2;
                s1.Vec = v;
                s1.Str = "blah";

                s2.P1 = 0;
                s2.P2 = 0;
                s2.Vec = new Vector3();
                s2.Str = string.Empty;

                s2 = s1;

                Assert.Fatal(s1.P1 == s2.P1, "doh");
                Assert.Fatal(s1.P2 == s2.P2, "doh");
                // Vector3 equality compares the X, Y and Z components.
                Assert.Fatal(s1.Vec == s2.Vec, "doh");
                Assert.Fatal(s1.Str == s2.Str, "doh");
            }

            // Both structs are restored to the same starting values before timing begins.
            s1.P1 = 1;
            s1.P2 = 2;
            s1.Vec = v;
            s1.Str = "blah";

            s2.P1 = 0;
            s2.P2 = 0;
            s2.Vec = new Vector3();
            s2.Str = string.Empty;

            // Environment.TickCount counts milliseconds, so the difference taken after the loop is
            // the elapsed time in milliseconds.
            long startTick = Environment.TickCount;

            for (int i = 0; i < iterations; i++)
            {
               s2 = s1;
            }

            return (uint)(Environment.TickCount - startTick);
        }

        /// <summary>
        /// Runs 1000 pool iterations, then 10,000,000 iterations for each copy method.
        /// </summary>
        public override void Run()
        {
            TestRecycler( 1000 );

            uint structCopyMS = TestStructCopy( 10000000 );
            uint classCopyMS  = TestClassCopy( 10000000 );

            Console.WriteLine( "Copy struct took {0} ms, copy class took {1} ms", structCopyMS, classCopyMS );
        }
    }
}
