/*
 * Checks the gameplay world by starting games through the shared fixture and reading private
 * fields such as the map, player, buildings and spawn points with GameFixture.Get. Most tests
 * place the dragon or actors by hand and step the game a known number of frames. They then compare
 * positions, carried ice cream, hoard and score with values traced from those frame counts.
 * startQuiet removes the actors present and moves the dragon 150 below the cave before the step
 * under test. A few tests build a Map, ActorSchool, SpawnPoint, Timer or Player directly and drive
 * them without the screen manager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using IceCreamDragon.Actors;
using IceCreamDragon.Buildings;
using IceCreamDragon.map;
using IceCreamDragon.screens;
using IceCreamDragon.screens.management;
using IceCreamDragon.support;
using Xunit;

namespace IceCreamDragon.Tests
{
    [Collection("Game")]
    public class WorldTests
    {
        /// <summary>
        /// One frame at 60 updates a second; most steps below are counted in these frames.
        /// </summary>
        private const double FRAME = 1 / 60.0;

        private readonly GameFixture f;
        /// <summary>
        /// Set by start; xUnit builds a new instance for each test, so these never carry over
        /// between tests.
        /// </summary>
        private GameplayScreen game;
        private Map map;
        private Player player;

        public WorldTests(GameFixture fixture)
        {
            f = fixture;
        }

        private void start(int entry)
        {
            game = f.StartGame(entry);
            map = GameFixture.Get<Map>(game, "map");
            player = GameFixture.Get<Player>(game, "player");
        }

        /// <summary>
        /// A standard game with no actors about and the dragon in the park, away from the cave.
        /// </summary>
        private void startQuiet()
        {
            start(0);
            map.Actors.Clear();
            player.Position = map.CavePos + new Vector2(0, 150);
        }

        [Fact]
        public void StandardGameLoadsTheCityWithTheDragonAtItsCave()
        {
            start(0);
            Assert.Equal(3100, map.mapWidth);
            Assert.Equal(2800, map.mapHeight);
            Assert.Equal(new Vector2(650, 1400), map.CavePos);
            Assert.Equal(map.CavePos, player.Position);
            Assert.Equal(map.CavePos, player.cave);
            // Exactly three buildings have a positive maxIceCream.
            Assert.Equal(3, GameFixture.Get<List<Building>>(map, "mapBuildings").Count(b => b.maxIceCream > 0));

            // After 600 frames, ten seconds, spawning has produced people, wizards and a truck or
            // car; comparing GetType counts only exact Person instances.
            f.Update(FRAME, 600);
            Assert.Contains(map.Actors, a => a.GetType() == typeof(Person));
            Assert.Contains(map.Actors, a => a is FireballWizard);
            Assert.Contains(map.Actors, a => a is IceCreamTruck || a is Car);
        }

        [Fact]
        public void ArrowKeysFlyTheDragonAndTheCameraFollows()
        {
            startQuiet();
            Vector2 start = player.Position;
            game.HandleInput(GameFixture.Holding(Keys.Right));
            // One frame with Right held moves the dragon 6 units.
            Assert.Equal(start + new Vector2(6, 0), player.Position);

            // 6 × sin(π/4) ≈ 4.243, so two keys together make a step of length 6 split over both
            // axes.
            float diagonal = 6 * (float)Math.Sin(Math.PI / 4);
            game.HandleInput(GameFixture.Holding(Keys.Left, Keys.Up));
            Assert.True(Vector2.Distance(start + new Vector2(6 - diagonal, -diagonal), player.Position) < 0.001f);

            // The shop block above the park keeps the dragon out below y 700.
            player.Position = new Vector2(650, 755);
            game.HandleInput(GameFixture.Holding(Keys.Up));
            Assert.Equal(new Vector2(650, 755), player.Position);
            // With a speed powerup the longer step is the one checked: 9 up from 758 reaches 749.
            player.addPowerup(map.PowerupSpawn.spawnPowerup("speed", Vector2.Zero));
            player.Position = new Vector2(650, 758);
            game.HandleInput(GameFixture.Holding(Keys.Up));
            Assert.Equal(new Vector2(650, 758), player.Position);

            // A 6 unit step left from x 3 would reach -3, but the position is held at the map's
            // left edge, 0.
            player.Position = new Vector2(3, 1000);
            game.HandleInput(GameFixture.Holding(Keys.Left));
            Assert.Equal(new Vector2(0, 1000), player.Position);

            player.Position = new Vector2(1500, 1400);
            f.Update(FRAME);
            // A 1280 by 720 view centred on (1500, 1400) starts at 1500 − 640 = 860 and 1400 − 360
            // = 1040.
            Assert.Equal(new Rectangle(860, 1040, 1280, 720), f.Screens.camera.visibleArea());
            player.Position = new Vector2(3000, 2700);
            f.Update(FRAME);
            // Centred on (3000, 2700), the view would run past the 3100 by 2800 map, so it stops
            // at the edges: 3100 − 1280 = 1820 and 2800 − 720 = 2080.
            Assert.Equal(new Rectangle(1820, 2080, 1280, 720), f.Screens.camera.visibleArea());
        }

        [Fact]
        public void CutenessCharmsPeopleTrucksAndShopsOutOfTheirIceCream()
        {
            startQuiet();
            Actor person = map.Purnell.trainActor("Person", player.Position - new Vector2(20, 40), map.CavePos);
            map.addActor(person);
            int held = person.IceCreamQuantity;

            // Holding Space switches the player to CUTE_ACTIVE at once, before any update.
            game.HandleInput(GameFixture.Holding(Keys.Space));
            Assert.Equal(playerState.CUTE_ACTIVE, player.State);
            f.Update(FRAME);
            Vector2 stopped = person.Position;
            Assert.True(person.Cuted);
            // After one charmed frame the person's resolve is 19.5, and the person stays put while
            // the next 39 frames empty its ice cream into the dragon.
            Assert.Equal(19.5f, person.Resolve);
            f.Update(FRAME, 39);
            Assert.Equal(stopped, person.Position);
            Assert.Equal(0, person.IceCreamQuantity);
            Assert.Equal(held, player.Carrying);
            // The scoop list ends at held / 10 entries, in integer division.
            Assert.Equal(held / 10, GameFixture.Get<List<int>>(player, "scoops").Count);

            Actor truck = map.Purnell.trainActor("ICTruckR", player.Position - new Vector2(80, 45), map.CavePos);
            map.addActor(truck);
            f.Update(FRAME, 60);
            Assert.Equal(0, truck.IceCreamQuantity);
            // The truck empties within 60 frames, adding 60 to what is carried.
            Assert.Equal(held + 60, player.Carrying);

            Building shop = GameFixture.Get<List<Building>>(map, "mapBuildings").First(b => b.maxIceCream > 0);
            Assert.Equal(shop.maxIceCream, shop.getAmountIceCream());
            player.Position = shop.entrance;
            // Standing on the shop entrance for 80 frames empties the shop and fills the dragon up
            // to CarryCapacity.
            f.Update(FRAME, 80);
            Assert.Equal(0, shop.getAmountIceCream());
            Assert.Equal(player.CarryCapacity, player.Carrying);

            // A state with Space down only in the last keyboard state counts as a release, which
            // ends cuteness.
            game.HandleInput(new InputState { LastKeyboardState = new KeyboardState(Keys.Space) });
            Assert.Equal(playerState.NO_ACTION, player.State);
            // With cuteness off, 31 one-second updates refill the shop to its maximum.
            f.Update(1.0, 31);
            Assert.Equal(shop.maxIceCream, shop.getAmountIceCream());
        }

        [Fact]
        public void TrucksAndFireballsKnockIceCreamOff()
        {
            startQuiet();
            player.addIceCream(50, null);
            Actor car = map.Purnell.trainActor("TruckR", player.Position - new Vector2(80, 45), map.CavePos);
            map.addActor(car);
            f.Update(FRAME);
            // The truck's hit leaves 20 of the 50 carried and stops the truck.
            Assert.Equal(20, player.Carrying);
            Assert.True(car.isStopped);

            player.Position += new Vector2(0, 150);
            Vector2 at = car.Position;
            // The truck stays still for 170 more frames and moves again within the next 20, while
            // carrying stays at 20.
            f.Update(FRAME, 170);
            Assert.Equal(at, car.Position);
            f.Update(FRAME, 20);
            Assert.NotEqual(at, car.Position);
            Assert.Equal(20, player.Carrying);
            // A Car built directly and facing UP moves 3 units toward smaller y in one frame.
            Car up = new Car(at, GameFixture.Get<Dictionary<string, Sprite>>(car, "sprites"), 30, direction.UP, 0, new Random(1));
            up.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(FRAME)), null, null);
            Assert.Equal(at - new Vector2(0, 3), up.Position);
            map.Actors.Clear();

            Actor wizard = map.Purnell.trainActor("fireball", player.Position - new Vector2(150, 0), map.CavePos);
            map.addActor(wizard);
            // With the wizard 150 to the left, 3 seconds plus 60 frames bring the carried amount
            // from 20 down to 10.
            f.Update(3.0);
            f.Update(FRAME, 60);
            Assert.Equal(10, player.Carrying);
        }

        [Fact]
        public void TheCaveTakesCarriedIceCreamIntoTheHoardAndScore()
        {
            startQuiet();
            player.Position = map.CavePos;
            float hoard = player.Hoard;
            player.addIceCream(100, null);
            // At the cave, 100 frames unload all 100 into the score; the hoard gains 100 but melts
            // 100 × 0.05 = 5, compared to one decimal.
            f.Update(FRAME, 100);
            Assert.Equal(0, player.Carrying);
            Assert.Equal(100, player.Score);
            Assert.Equal(hoard + 100 - 100 * 0.05f, player.Hoard, 1);

            // The stage rises once more than 250 has been dropped off.
            player.addIceCream(100, null);
            f.Update(FRAME, 100);
            // Drop-offs of 200 in total leave the multiplier at 1, and 300 raise it to 2 with
            // capacity 200 and cuteness radius 120.
            Assert.Equal(1, player.Multiplier);
            player.addIceCream(100, null);
            f.Update(FRAME, 100);
            Assert.Equal(2, player.Multiplier);
            Assert.Equal(200, player.CarryCapacity);
            Assert.Equal(120, player.CutenessRadius);

            int score = player.Score;
            player.addIceCream(10, null);
            f.Update(FRAME, 5);
            // At multiplier 2, dropping off 10 adds 20 to the score.
            Assert.Equal(score + 20, player.Score);
        }

        [Fact]
        public void PowerupsAppearOnTheRoadsAndLastTwentySeconds()
        {
            startQuiet();
            List<PowerupSpawnPoint> points = GameFixture.Get<List<PowerupSpawnPoint>>(map, "mapPowerSpawn");
            // The standard map has two powerup spawn points, and both are filled within 16
            // seconds.
            Assert.Equal(2, points.Count);
            f.Update(1.0, 16);
            Assert.All(points, p => Assert.True(p.HasPowerup));

            PowerupSpawnPoint point = points[0];
            Powerup powerup = point.Powerup;
            player.Position = point.Position;
            f.Update(FRAME);
            // Touching the point takes the powerup off both the point and the map's list, and sets
            // the matching bonus to its amount.
            Assert.False(point.HasPowerup);
            Assert.DoesNotContain(powerup, GameFixture.Get<List<Powerup>>(map, "powerups"));
            Assert.Equal(powerup.amount, bonuses()[(int)powerup.powerupType]);

            player.Position = map.CavePos;
            // The bonus survives 19 more seconds and is gone after 2 more, so it ends between 19
            // and 21 seconds after pickup.
            f.Update(1.0, 19);
            Assert.Equal(powerup.amount, bonuses()[(int)powerup.powerupType]);
            f.Update(1.0, 2);
            Assert.Equal(new[] { 1f, 1f, 1f }, bonuses());

            // A second one of the same kind lasts its own twenty seconds.
            player.addPowerup(powerup);
            f.Update(1.0, 10);
            player.addPowerup(powerup);
            // 25 seconds after the first pickup the bonus is still on, since the second one, taken
            // at 10 seconds, has its own twenty.
            f.Update(1.0, 15);
            Assert.Equal(powerup.amount, bonuses()[(int)powerup.powerupType]);
        }

        /// <summary>
        /// Ordered speed, cute, hoard so it can be indexed by powerupType cast to int; 1 means no
        /// bonus.
        /// </summary>
        private float[] bonuses()
        {
            return new[] { player.speedPower, player.cutePower, player.hoardPower };
        }

        [Fact]
        public void TheHoardMeltsWithTheHudAndMusicFollowingUntilTheGameIsOver()
        {
            start(0);
            List<Color> scoops = GameFixture.Get<List<Color>>(game, "hoardScoops");
            float hoard = player.Hoard;
            f.Update(FRAME);
            // One frame melts 0.05 from the hoard; the HUD starts with 6 hoard scoops and the
            // music pitch at 0.
            Assert.Equal(hoard - 0.05f, player.Hoard, 3);
            Assert.Equal(6, scoops.Count);
            Assert.Equal(0, game.gameplayMusic.Pitch);

            // After 5101 frames, about 255 melted, one scoop is left, the pitch has risen to 0.5
            // and the game still runs.
            f.Update(FRAME, 5100);
            Assert.Single(scoops);
            Assert.Equal(0.5f, game.gameplayMusic.Pitch);
            Assert.False(game.paused);

            // 1000 more frames push the hoard below zero and add a GameOverScreen last.
            f.Update(FRAME, 1000);
            Assert.True(player.Hoard < 0);
            Assert.IsType<GameOverScreen>(f.Screens.GetScreens().Last());
        }

        [Fact]
        public void FireballGameSpawnsWizardsInsteadOfPeople()
        {
            start(1);
            List<SpawnPoint> spawns = GameFixture.Get<List<SpawnPoint>>(map, "mapSpawnPoints");
            // The fireball game's spawn points allow wizards and never people, so 300 frames bring
            // wizards but no plain Person.
            Assert.DoesNotContain(spawns, s => s.allowedActors.Contains(SpawnPoint.ActorEnum.Person));
            Assert.Contains(spawns, s => s.allowedActors.Contains(SpawnPoint.ActorEnum.fireball));

            f.Update(FRAME, 300);
            Assert.Contains(map.Actors, a => a is FireballWizard);
            Assert.DoesNotContain(map.Actors, a => a.GetType() == typeof(Person));
        }

        [Fact]
        public void WalkersFollowTheNavGraphFromNodeToNode()
        {
            startQuiet();
            List<Node> nodes = GameFixture.Get<List<Node>>(map, "navGraph");
            Actor walker = map.Purnell.trainActor("randomwalk", nodes[0].Location, map.CavePos, 0, 1);
            // The seeded Random makes the walker's choice of next node repeat on every run.
            Random rand = new Random(2);
            GameTime frame = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(FRAME));
            // The walker must reach within 4 units of nodes[1] in under 1000 updates, keeping
            // nodes[0]'s y the whole way.
            for (int i = 0; Vector2.Distance(walker.Position, nodes[1].Location) > 4; i++)
            {
                Assert.True(i < 1000);
                walker.Update(frame, nodes, rand);
                Assert.Equal(nodes[0].Location.Y, walker.Position.Y);
            }

            for (int i = 0; i < 30; i++)
                walker.Update(frame, nodes, rand);
            // After 30 more updates it must be leaving along an edge toward a node adjacent to
            // nodes[1]; a dot product above 0.99 allows about 8 degrees.
            Vector2 away = Vector2.Normalize(walker.Position - nodes[1].Location);
            Assert.Contains(nodes[1].AdjacentNodes,
                n => Vector2.Dot(away, Vector2.Normalize(nodes[n].Location - nodes[1].Location)) > 0.99f);
        }

        [Fact]
        public void LevelRowThatMissesTheWidthIsRefused()
        {
            string level = Path.GetTempFileName();
            // The second row holds a single field, which loadTextureMap refuses with
            // InvalidOperationException.
            File.WriteAllText(level, "900\t400\npark\n");
            Map broken = new Map(new Player(f.Game.Content));
            Assert.Throws<InvalidOperationException>(() => broken.loadTextureMap(f.Game.Content, level));
            File.Delete(level);
        }

        [Fact]
        public void UnknownActorNameIsRefused()
        {
            ActorSchool school = new ActorSchool(f.Game.Content);
            Assert.Throws<InvalidOperationException>(() => school.trainActor("Dragon", Vector2.Zero, Vector2.Zero));
            // Person with the two extra arguments that randomwalk accepts is refused like an
            // unknown name.
            Assert.Throws<InvalidOperationException>(() => school.trainActor("Person", Vector2.Zero, Vector2.Zero, 0, 1));
        }

        [Fact]
        public void SpawnPointTrainsOnlyOutOfView()
        {
            startQuiet();
            SpawnPoint spawn = new SpawnPoint(new Vector2(100, 100), new List<SpawnPoint.ActorEnum> { SpawnPoint.ActorEnum.TruckL },
                map, map.Purnell, new Random(1));
            spawn.timer.Start();
            // Each update passes 9 seconds; the spawn at (100, 100) lies inside the first view, so
            // nothing appears, and outside the second, so one Car is added.
            spawn.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(9)), new Rectangle(0, 0, 200, 200));
            Assert.Empty(map.Actors);
            spawn.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(9)), new Rectangle(500, 0, 200, 200));
            Assert.IsType<Car>(Assert.Single(map.Actors));
        }

        [Fact]
        public void TimerFiresEveryIntervalOrOnce()
        {
            int fired = 0;
            Timer periodic = new Timer(TimeSpan.FromSeconds(1), () => fired++);
            periodic.Periodic = true;
            periodic.Start();
            GameTime half = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.5));
            for (int i = 0; i < 5; i++)
                periodic.update(half);
            // Five half-second updates make 2.5 seconds, so a periodic one-second timer fires
            // twice and keeps running.
            Assert.Equal(2, fired);
            Assert.False(periodic.Stopped());

            Timer once = new Timer(TimeSpan.FromSeconds(1), () => fired++);
            once.Start();
            for (int i = 0; i < 6; i++)
                once.update(half);
            // A one-shot timer fires once in 3 seconds and then stops, which takes fired to 3.
            Assert.Equal(3, fired);
            Assert.True(once.Stopped());

            // A timer with no callback still stops when its second is up.
            Timer idle = new Timer(TimeSpan.FromSeconds(1));
            idle.Start();
            idle.update(half);
            idle.update(half);
            Assert.True(idle.Stopped());
        }

        [Fact]
        public void CarryingStopsAtCapacityAndAHitKeepsAFraction()
        {
            Player dragon = new Player(f.Game.Content);
            List<int> scoops = GameFixture.Get<List<int>>(dragon, "scoops");
            dragon.addIceCream(150, null);
            // Adding 150 stops at the capacity of 100, which gives 10 scoops.
            Assert.Equal(100, dragon.Carrying);
            Assert.Equal(10, scoops.Count);

            dragon.removeIceCream(0.25f);
            // Keeping a quarter of 100 leaves 25, and the scoop list drops to 3, counting the
            // part-filled scoop.
            Assert.Equal(25, dragon.Carrying);
            Assert.Equal(3, scoops.Count);
        }
    }
}
