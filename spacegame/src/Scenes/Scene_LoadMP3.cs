/*
 * Loads a user-chosen music file in numbered stages and then starts the game scene with it.
 * pb.Value holds the stage number and advances one stage at most every fifth Update, while pb2
 * shows read progress during stage 2. Stage 0 has no case, so nothing runs until the file dialog,
 * opened when tick reaches 30, moves pb to 1. The stages then prepare the reader, read it in
 * chunks, filter the data into a smooth curve and a level curve, and split the smooth curve into
 * rising and falling runs stored in Global.MusicP. Finally they set the volume and hand the engine
 * and both curves to Scene_Game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using spacegame.GameEngine;
using spacegame.Scenes;
using spacegame.View;
using JalteBex;
using System.Windows.Forms;

namespace spacegame.Scenes {
    public class Scene_LoadMP3 : Scene {
        /// <summary>
        /// Volume set on the engine in stage 8, before the engine is passed to Scene_Game.
        /// </summary>
        float Initial_Volume = 1f;

        _ProgressBar pb;
        LevelCreator LevelCreator;
        List<float> LevelCreatorData;
        List<float> LevelCreatorSmoothData;
        JalteBexEngine Audio;
        string file_name;
        bool Loaded = false;
        int readsPerUpdate = 0;
        /// <summary>
        /// Counts Update calls. Stages only advance when it is a multiple of 5, and the file dialog
        /// opens when it reaches 30.
        /// </summary>
        int tick = 0;
        public Scene_LoadMP3(Microsoft.Xna.Framework.Game game) : base(game) {
            pb = new _ProgressBar(new Rectangle(10, 300, 1000, 20));
            // 9 is the last stage number; reaching it switches scenes.
            pb.Maximum = 9;
            Elements.Add(pb);
            pb2= new _ProgressBar(new Rectangle(10, 400, 1000, 20));
            Elements.Add(pb2);
        }
        _ProgressBar pb2;
        List<float> temp;
        List<float> temp2;
        public override void Update(GameTime gameTime) {
            // Loaded stops the stage machine once stage 9 has handed over to Scene_Game.
            if (tick % 5 == 0 && !Loaded) {
                
                switch (pb.Value) {
                    case 1:
                        LevelCreator = new LevelCreator();
                        LevelCreator.SerialPrepare(file_name);
                        // pb2 fills as ReaderPos in stage 2 moves toward this length.
                        pb2.Maximum = (int)LevelCreator.Engine.Length();
                        // Number of reads done per update in step 2. Example: a length of
                        // 40,960,000 gives 40,960,000 / 100 / 4096 = 100 reads. A short file
                        // still gets one read.
                        readsPerUpdate = Math.Max(1, ((int)LevelCreator.Engine.Length() / 100) / 4096);
                        pb.Value++;
                        break;
                    case 2:
                        // Up to readsPerUpdate chunks are read per pass. When SerialNext returns
                        // true, SerialFinish runs, the stage advances once, and the break leaves
                        // the loop so no further read happens on the finished reader.
                        for(int a = 0;a<readsPerUpdate;a++)
                            if (LevelCreator.SerialNext()) {
                                LevelCreator.SerialFinish(); pb.Value++; break;
                            } else
                                pb2.Value = (int)LevelCreator.Engine.ReaderPos;
                        break;
                    case 3:
                        // Stages 3 to 5 build the smooth curve in turn: SoftFilter on the raw
                        // Data, AvgFilter on that result, then ScaleFilter with 230. temp and
                        // temp2 carry the results between stages.
                        temp = LevelCreator.SoftFilter(10, LevelCreator.Data);
                        pb.Value++;
                        break;
                    case 4:
                        temp2 = LevelCreator.AvgFilter(temp, 20);
                        pb.Value ++;
                        break;
                    case 5:
                        LevelCreatorSmoothData = LevelCreator.ScaleFilter(230, temp2);
                        pb.Value++;
                        break;
                    case 6:
                        // temp is reused for a second SoftFilter pass on the raw Data; stage 4 has
                        // already consumed its earlier contents. The result is scaled with 260 in
                        // stage 7 to give the level curve.
                        temp = LevelCreator.SoftFilter(10, LevelCreator.Data);
                        pb.Value ++;
                        break;
                    case 7:
                        LevelCreatorData = LevelCreator.ScaleFilter(260, temp);

                        Global.MusicP = new List<MusInfo>();
                        // Splits the smooth curve into monotone runs. dir starts at -1 (falling).
                        // A rise during a falling run, or a fall during a rising run, closes the
                        // run from start to a-1 and flips dir. Example: [5,3,4,6,2] gives a
                        // falling run 0..1 (dur 2/5, attack 4-0=4, angle atan2(4,2)). It then
                        // gives a rising run 2..3 (dur 2/5, attack 2-4=-2, angle atan2(2,2)). The
                        // last run, which never turns, adds no entry.
                        int dir = -1;
                        int start = 0;
                        float lastVal = 0;
                        for (int a = 1; a < LevelCreatorSmoothData.Count; a++) {
                            if (dir == 1 && LevelCreatorSmoothData[a] < LevelCreatorSmoothData[a - 1] || dir == -1 && LevelCreatorSmoothData[a] > LevelCreatorSmoothData[a - 1]) {
                                Global.MusicP.Add(new MusInfo() {
                                    start = start,
                                    end = a - 1,
                                    dir = dir,
                                    dur = (float)(a - start) / LevelCreatorSmoothData.Count,
                                    attack = LevelCreatorSmoothData[a] - lastVal,
                                    angle = (float)Math.Atan2(Math.Abs(LevelCreatorSmoothData[a] - lastVal), Math.Abs(a - start))
                                });
                                start = a;
                                dir *= -1;
                                lastVal = LevelCreatorSmoothData[a];
                            }
                        }
                        pb.Value ++;
                        break;
                    case 8:
                        // The engine that read the file becomes the playback engine for the game
                        // scene.
                        Audio = LevelCreator.Engine;
                        Audio.setVolume(Initial_Volume);
                        pb.Value++;
                        break;
                    case 9:
                        Loaded = true;
                        // Loaded is set before the switch so no stage runs again on this scene.
                        setScene(new Scene_Game(game, Audio, LevelCreatorData, LevelCreatorSmoothData, file_name));
                        break;
                }
            }
            tick++;
            if (tick == 30) {
                // Gets the WinForms form behind the game window so the dialog can be owned by it.
                // In fullscreen the window is minimized first so the dialog can be seen, then
                // restored and brought forward afterwards.
                Form f = (Form)Form.FromHandle(game.Window.Handle);
                
                if (((Game1)game).isFullScreen()) f.WindowState = FormWindowState.Minimized;
                OpenFileDialog fileDialog = new OpenFileDialog();
                fileDialog.Filter = "Music File|*.mp3;*.wma";
                fileDialog.ShowDialog(f);
                f.WindowState = FormWindowState.Normal;
                f.TopMost = false;
                f.Activate();
                f.Show();
                file_name = fileDialog.FileName;
                // A cancelled dialog leaves FileName empty. The scene is then replaced by the
                // menu, and return skips base.Update.
                if (fileDialog.FileName == "") {
                    game.Components.Clear();
                    game.Components.Add(new Scene_Menu(game));
                    return;
                } else
                    pb.Value++;
            }
            base.Update(gameTime);
        }
        public override void Draw(GameTime gameTime) {
            base.Draw(gameTime);
        }

    }
}
