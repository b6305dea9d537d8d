using System;
using System.Collections.Generic;
using JalteBex;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using spacegame.GameEngine;
using Xunit;

namespace spacegame.Tests
{
    /// <summary>
    /// The level's steering and weapon rules, on an Engine built as Scene_Game builds it.
    /// </summary>
    public class LevelRulesTests
    {
        readonly Game game = new Game();
        readonly Texture2D texture = new RenderTarget2D(null, 20, 20);
        readonly Engine engine;

        public LevelRulesTests()
        {
            Global.UserSettings = new Settings { DIFFICULTY = 1 };
            Global.Ships.Clear();
            Global.Ships.Add(new PlayerShip(game, texture, texture));
            Global.CurrentShip = 0;
            Global.Slots = new List<Slot>();
            Global.rnd = new Random(1);
            Global.s_long_bullet = Global.s_bigbullet = texture;
            engine = new Engine(game, null, new JalteBexEngine(), new List<float>(), new List<float>(), "");
        }

        Enemy NewEnemy(float x, float y, int k = 1)
        {
            var enemy = new Enemy(game, new Vector2(x, y), texture) { k = k };
            // Facing +X: forward is +X and the side step is +Y.
            enemy.SetRotation(0);
            engine.Enemies.Add(enemy);
            return enemy;
        }

        [Fact]
        public void ARocketTurnsOneStepAnUpdateTowardTheNearestEnemy()
        {
            // The far enemy comes first in the list; the rocket, facing +X, has the near one below.
            NewEnemy(600, -600);
            NewEnemy(600, 800);
            var rocket = new RocketBullet(game, new Vector2(600, 400), 1, 1);
            engine.Bullets.Add(rocket);
            // Homing starts on the 21st update: ten homing steps of 0.05 rad.
            for (int i = 0; i < 30; i++)
                rocket.Update(null);
            Assert.Equal(0.5f, rocket.Rotation() - (float)Math.PI / 2, 3);
        }

        [Fact]
        public void AnEnemyStepsAsideForTheOthersButNotForItself()
        {
            // Far from the player, a lone enemy only flies forward.
            var alone = NewEnemy(100, 100);
            alone.Update(null);
            Assert.True(alone.Position().X > 100);
            Assert.Equal(100f, alone.Position().Y);

            // Within 70 of another, it steps against the other's side step (k = -1): +Y.
            engine.Enemies.Clear();
            var enemy = NewEnemy(100, 100, 1);
            NewEnemy(130, 100, -1);
            enemy.Update(null);
            Assert.True(enemy.Position().Y > 100);
        }

        [Fact]
        public void AnEnemyGunFiresFromItsPlaceOnTheEnemyAsTheEnemyIsTurned()
        {
            // The enemy faces up (drawn rotation 0), the player faces right (drawn rotation PI/2).
            var enemy = NewEnemy(100, 100);
            enemy.SetRotation(-(float)Math.PI / 2);
            engine.s_player.SetRotation(0);
            // A gun 40 from the centre, at angle 0 from the enemy's drawn rotation.
            new En_W_PointForward(game, enemy, engine, 0, 40, true, 3, 120, 1, 1).Shot();
            var bullet = engine.EnemyBullets[0].Position();
            Assert.Equal(140f, bullet.X, 3);
            Assert.Equal(100f, bullet.Y, 3);
        }
    }
}
