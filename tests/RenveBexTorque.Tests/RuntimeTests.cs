/*
 * Checks the runtime rules that games rest on, one xUnit fact each: registration and cloning,
 * collisions, triggers, tick order and moves, input bindings, events, mounts and angle helpers.
 * Most facts start a game, build scene objects with _Register and run frames with Tick. Positions
 * are checked after a known number of ticks of 1/60 second.
 */
using System.Collections.Generic;
using RenveBex.Torque.Core;
using RenveBex.Torque.GameUtil;
using RenveBex.Torque.GUI;
using RenveBex.Torque.Sim;
using RenveBex.Torque.T2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using Assert = Xunit.Assert;

namespace RenveBexTorque.Tests
{
    /// <summary>
    /// The rules of the engine's runtime that the games' jobs rest on.
    /// </summary>
    public class RuntimeTests
    {
        /// <summary>
        /// Logs its Id on every ProcessTick and stores the Move it was given. Facts can then see
        /// both the order of ticks and which ticker received input.
        /// </summary>
        class Ticker : TorqueComponent, ITickObject
        {
            public List<string> Log;
            public string Id;
            public float Order;
            public Move LastMove;

            public void ProcessTick(Move move, float dt)
            {
                Log.Add(Id);
                LastMove = move;
            }

            public void InterpolateTick(float k)
            {
            }

            protected override bool _OnRegister(TorqueObject owner)
            {
                base._OnRegister(owner);
                ProcessList.Instance.AddTickCallback(owner, this, Order);
                // The callback is added twice for the same owner and object. The tick-order fact
                // still expects one log entry per ticker per tick, so a repeated add must not
                // double the calls.
                ProcessList.Instance.AddTickCallback(owner, this, Order);
                return true;
            }
        }

        static T2DSceneObject _Register(string name, Vector2 position, params TorqueComponent[] components)
        {
            T2DSceneObject obj = new T2DSceneObject();
            obj.Name = name;
            obj.Position = position;
            foreach (TorqueComponent component in components)
            {
                obj.Components.AddComponent(component);
            }

            TorqueObjectDatabase.Instance.Register(obj);
            return obj;
        }

        [Fact]
        public void ComponentThatRefusesItsOwnerFailsRegistration()
        {
            Engine.Start();
            TorqueObject obj = new TorqueObject();
            obj.Name = "plain";
            // CustomCamera sits on a plain TorqueObject rather than a scene object. The fact
            // expects this refusal to fail the whole registration, leaving the object unregistered
            // and not findable by name.
            obj.Components.AddComponent(new CustomCamera());

            Assert.False(TorqueObjectDatabase.Instance.Register(obj));
            Assert.False(obj.IsRegistered);
            Assert.Null(TorqueObjectDatabase.Instance.FindObject("plain"));
        }

        [Fact]
        public void CloneCopiesSettingsAndComponentsUnregistered()
        {
            Engine.Start();
            T2DStaticSprite sprite = new T2DStaticSprite();
            sprite.Position = new Vector2(3, 4);
            sprite.Physics.VelocityX = 7;
            sprite.Collision.CollidesWith = TorqueObjectDatabase.Instance.GetObjectType("enemy");
            CustomCamera camera = new CustomCamera();
            sprite.Components.AddComponent(camera);

            // The clone should copy the settings, collision mask included, and stay unregistered.
            // It must also hold its own component and physics instances.
            T2DStaticSprite clone = (T2DStaticSprite)sprite.Clone();

            Assert.False(clone.IsRegistered);
            Assert.Equal(sprite.Position, clone.Position);
            Assert.Equal(7, clone.Physics.VelocityX);
            Assert.True(clone.Collision.CollidesWith.Test(TorqueObjectDatabase.Instance.GetObjectType("enemy")));
            Assert.NotSame(camera, clone.Components.FindComponent<CustomCamera>());
            Assert.NotSame(sprite.Physics, clone.Physics);
        }

        [Fact]
        public void CollisionsHappenOnMeetingObjectsOfTheCollidedTypes()
        {
            TorqueGame game = Engine.Start();
            TorqueObjectType enemy = TorqueObjectDatabase.Instance.GetObjectType("enemy");
            List<string> hits = new List<string>();
            T2DSceneObject shot = _Register("shot", new Vector2(0, 0));
            shot.Collision.CollidesWith = enemy;
            shot.Collision.OnCollision = delegate(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial material)
            {
                hits.Add(ourObject.Name + ">" + theirObject.Name);
            };
            T2DSceneObject target = _Register("target", new Vector2(15, 0));
            target.SetObjectType(enemy, true);
            // The friend lies between shot and target but has no enemy type, so the shot must pass
            // it without a hit.
            _Register("friend", new Vector2(5, 0));

            game.Tick();
            Assert.Empty(hits);

            // 360 units per second is 6 units per 1/60-second tick. After the next two ticks the
            // shot has moved 12 of the 15 units toward the target, and exactly one hit is
            // expected.
            shot.Physics.VelocityX = 60 * 6;
            game.Tick();
            game.Tick();
            Assert.Equal(new string[] { "shot>target" }, hits);

            target.SetObjectType(enemy, false);
            shot.Position = new Vector2(100, 0);
            target.Position = new Vector2(106, 0);
            game.Tick();
            // With the enemy type cleared, the pair is 6 apart and the shot still moves 6 per
            // tick. Even so no second hit is expected, because the mask no longer matches.
            Assert.Single(hits);
        }

        [Fact]
        public void TriggersSeeEnterStayLeaveAndMarkedObjectsGoAfterTheTick()
        {
            TorqueGame game = Engine.Start();
            List<string> events = new List<string>();
            T2DTriggerComponent trigger = new T2DTriggerComponent();
            trigger.OnEnter = delegate(T2DSceneObject ourObject, T2DSceneObject theirObject) { events.Add("enter"); };
            trigger.OnStay = delegate(T2DSceneObject ourObject, T2DSceneObject theirObject) { events.Add("stay"); };
            trigger.OnLeave = delegate(T2DSceneObject ourObject, T2DSceneObject theirObject) { events.Add("leave"); theirObject.MarkForDelete = true; };
            T2DSceneObject ground = _Register("ground", Vector2.Zero, trigger);
            ground.Collision.CollidesWith = TorqueObjectDatabase.Instance.GetObjectType("player");
            T2DSceneObject player = _Register("player", new Vector2(0, 20));
            player.SetObjectType(TorqueObjectDatabase.Instance.GetObjectType("player"), true);

            // At y 20 the first tick sees nothing. At the origin the next two ticks give enter,
            // then stay. Back at y 20, the last tick gives leave.
            game.Tick();
            player.Position = Vector2.Zero;
            game.Tick();
            game.Tick();
            player.Position = new Vector2(0, 20);
            game.Tick();

            Assert.Equal(new string[] { "enter", "stay", "leave" }, events);
            // OnLeave only marks the player for deletion. The fact expects the player to be
            // unregistered and out of the scene graph once that tick has finished.
            Assert.False(player.IsRegistered);
            Assert.DoesNotContain(player, T2DSceneGraph.Instance.Objects);
        }

        [Fact]
        public void TicksRunInOrderWhileOwnersAreRegisteredAndOnlyTheControlObjectGetsTheMove()
        {
            TorqueGame game = Engine.Start();
            List<string> log = new List<string>();
            Ticker late = new Ticker { Log = log, Id = "late", Order = 0.9f };
            Ticker early = new Ticker { Log = log, Id = "early", Order = 0.1f };
            T2DSceneObject lateObject = _Register("late", Vector2.Zero, late);
            T2DSceneObject earlyObject = _Register("early", Vector2.Zero, early);
            PlayerManager.Instance.GetPlayer(0).ControlObject = lateObject;

            game.Tick();
            TorqueObjectDatabase.Instance.Unregister(earlyObject);
            game.Tick();

            // The first tick runs early (order 0.1) before late (order 0.9). After early's owner
            // is unregistered, only late ticks.
            Assert.Equal(new string[] { "early", "late", "late" }, log);
            Assert.NotNull(late.LastMove);
            // Both tickers ran, but only late's object is player 0's control object, so early
            // never receives a move.
            Assert.Null(early.LastMove);
        }

        [Fact]
        public void ScreenBindingsComeFirstThenThePlayersMoves()
        {
            TorqueGame game = Engine.Start();
            List<string> commands = new List<string>();
            GUIControl screen = new GUIControl();
            int keyboard = InputManager.Instance.FindDevice("keyboard");
            screen.InputMap.BindCommand(keyboard, (int)Keys.Enter, delegate { commands.Add("make"); }, delegate { commands.Add("break"); });
            // Right is bound on the screen with only a break handler, and also as a move on the
            // player's map below. The fact thus shows which map gets the key.
            screen.InputMap.BindCommand(keyboard, (int)Keys.Right, null, delegate { commands.Add("screen right"); });
            GUICanvas.Instance.SetContentControl(screen);
            Ticker ticker = new Ticker { Log = new List<string>(), Id = "player" };
            PlayerManager.Instance.GetPlayer(0).ControlObject = _Register("player", Vector2.Zero, ticker);
            InputMap playerMap = PlayerManager.Instance.GetPlayer(0).InputMap;
            playerMap.BindMove(keyboard, (int)Keys.Left, MoveMapTypes.StickDigitalLeft, 0);
            playerMap.BindMove(keyboard, (int)Keys.Up, MoveMapTypes.StickDigitalUp, 0);
            playerMap.BindMove(keyboard, (int)Keys.Right, MoveMapTypes.StickDigitalRight, 0);

            // The stub keyboard holds Enter down for the next tick and releases it on the tick
            // after, which gives make, then break.
            Keyboard.Press(Keys.Enter);
            game.Tick();
            Assert.Equal(new string[] { "make" }, commands);
            game.Tick();
            Assert.Equal(new string[] { "make", "break" }, commands);

            Keyboard.Press(Keys.Left);
            game.Tick();
            Assert.Equal(new Vector2(-1, 0), ticker.LastMove.Sticks[0]);
            game.Tick();
            Assert.Equal(Vector2.Zero, ticker.LastMove.Sticks[0]);
            Keyboard.Press(Keys.Up);
            game.Tick();
            // Up gives +1 on the stick's Y, the opposite of the scene, where angle 0 points to
            // negative Y.
            Assert.Equal(new Vector2(0, 1), ticker.LastMove.Sticks[0]);
            // This tick releases Up. Without it, Right would go down a frame later, because the
            // stub releases a held key before taking the next one from the queue.
            game.Tick();

            Keyboard.Press(Keys.Right);
            game.Tick();
            game.Tick();
            Assert.Equal(Vector2.Zero, ticker.LastMove.Sticks[0]);
            // The screen's break-only binding for Right fires on release as the third command, and
            // the player's stick reads zero afterwards.
            Assert.Equal("screen right", commands[2]);
        }

        [Fact]
        public void EventsReachListenersOfTheirNameWhileTheOwnerIsRegistered()
        {
            Engine.Start();
            List<string> received = new List<string>();
            T2DSceneObject owner = _Register("owner", Vector2.Zero);
            TorqueEventManager.Instance.MgrListenEvents(new TorqueEvent<string>("Fire"), delegate(string name, string data) { received.Add("owned " + data); }, owner);
            TorqueEventManager.Instance.MgrListenEvents(new TorqueEvent<string>("Fire"), delegate(string name, string data) { received.Add("lasting " + data); }, null);
            TorqueEventManager.Instance.MgrListenEvents(new TorqueEvent<string>("Use"), delegate(string name, string data) { received.Add("use " + data); }, null);

            // Listeners are matched by event name, so the Use listener hears nothing. The listener
            // owned by owner hears only the post made while owner is registered, and the
            // null-owned listener hears both posts.
            TorqueEventManager.Instance.MgrPostEvent(new TorqueEvent<string>("Fire"), "1");
            TorqueObjectDatabase.Instance.Unregister(owner);
            TorqueEventManager.Instance.MgrPostEvent(new TorqueEvent<string>("Fire"), "2");

            Assert.Equal(new string[] { "owned 1", "lasting 1", "lasting 2" }, received);
        }

        [Fact]
        public void MountsKeepTheirOffsetAndTrackRotationWhenAsked()
        {
            TorqueGame game = Engine.Start();
            T2DSceneObject player = _Register("player", new Vector2(5, 5));
            T2DSceneObject camera = _Register("camera", Vector2.Zero);
            T2DSceneObject shield = _Register("shield", Vector2.Zero);
            camera.Mount(player, "", new Vector2(0, -4), 0, false);
            shield.Mount(player, "", Vector2.Zero, 10, true);

            player.Rotation = 90;
            player.Physics.VelocityX = 60;
            game.Tick();

            // During the tick the player moves 1 along X, to (6, 5). The camera keeps its (0, -4)
            // offset unrotated, at (6, 1), even though the player faces 90 degrees.
            Assert.Equal(player.Position + new Vector2(0, -4), camera.Position);
            Assert.Equal(0, camera.Rotation);
            // The shield tracks rotation, so it shows the player's 90 plus the 10 passed to Mount.
            // The camera does not track rotation and stays at 0.
            Assert.Equal(100, shield.Rotation);
        }

        [Fact]
        public void VectorsFollowTheSceneAxes()
        {
            // Angle 0 points up as (0, -1) and angle 90 points right, so scene Y grows downward
            // and angles turn clockwise on screen.
            Vector2 up = T2DVectorUtil.VectorFromAngle(0);
            Vector2 right = T2DVectorUtil.VectorFromAngle(90);

            Assert.Equal(0, up.X, 5);
            Assert.Equal(-1, up.Y, 5);
            Assert.Equal(1, right.X, 5);
            // From (5, 5) to (0, 5) the direction is negative X, which is angle 270 in this
            // scheme.
            Assert.Equal(270, T2DVectorUtil.AngleFromTarget(new Vector2(5, 5), new Vector2(0, 5)), 3);
            Assert.Equal(new Vector2(0, 3), T2DVectorUtil.VelocityFromTarget(Vector2.Zero, new Vector2(0, 8), 3));
            // Velocity is the unit direction times the speed, so (0, 8) at speed 3 gives (0, 3).
            // Equal points must give zero, not the NaN that normalising a zero vector would
            // produce, which Equal would reject.
            Assert.Equal(Vector2.Zero, T2DVectorUtil.VelocityFromTarget(new Vector2(1, 1), new Vector2(1, 1), 3));
        }
    }
}
