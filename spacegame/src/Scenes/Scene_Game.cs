/*
 * Builds the gameplay scene by creating the engine. Only when the engine loaded without error does
 * it add the engine, a camera, an effect manager and a controller to the game's components, each
 * wired to the engine. Dispose removes the scene from the components and disposes Global.engine.
 */
using System.Collections.Generic;
using JalteBex;
using Microsoft.Xna.Framework;
using spacegame.GameEngine;
using spacegame.View;

namespace spacegame.Scenes
{
    public class Scene_Game : Scene
    {
        Camera cam;
        spacegame.GameEngine.Engine eng;

        public Scene_Game(Game game, JalteBexEngine AudioEng,List<float> Data, List<float> SmoothData, string fname)
            : base(game)
        {
            
                eng = new spacegame.GameEngine.Engine(game, this, AudioEng, Data, SmoothData, fname);
            
            if (!eng.errorLoading)
            {

                cam = new Camera(game, eng);
                EffectManager efm = new EffectManager(game);

                // Published globally so other code can reach the effect manager.
                Global.effectman = efm;

                

                game.Components.Add(eng);
                // The camera goes to the front of the component list; the others are appended.
                game.Components.Insert(0, cam);
                game.Components.Add(efm);

                Controller controller = new Controller(game, eng);
                // The engine holds its controller, just as the controller holds the engine.
                eng.controller = controller;


                game.Components.Add(controller);
            }

        }

        protected override void Dispose(bool disposing)
        {
            
            game.Components.Remove(this);

            Global.engine.Dispose();
        
            base.Dispose(disposing);
        }

    }
}
