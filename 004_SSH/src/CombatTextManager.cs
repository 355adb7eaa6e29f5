/*
 * Combat text goes through two lists. AddText only queues an instance. Each Update ages the live
 * texts and drops expired ones, then rebuilds a grid of occupied 30-pixel cells, then moves queued
 * texts into the live list only where their start cell is free. Draw renders only live texts.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace SSH
{
    public class CombatTextManager
    {
        private const int TEXT_SPACING = 30;

        private LinkedList<CombatTextInstance> textList = new LinkedList<CombatTextInstance>();
        private LinkedList<CombatTextInstance> waitingQueue = new LinkedList<CombatTextInstance>();
        
        private LinkedList<CombatTextInstance> removeList = new LinkedList<CombatTextInstance>();
        private LinkedList<CombatTextInstance> queueRemoveList = new LinkedList<CombatTextInstance>();
        
        /// <summary>
        /// 24 by 24 cells of 30 pixels cover positions 0 to 719 on each axis, and true means free.
        /// Positions outside that range are clamped into edge cells: a text at (900, -10) gives 30
        /// clamped to 23 and -0.33 truncated to 0, so it marks cell [23][0].
        /// </summary>
        private bool[][] availableSpaces = new bool[24][];

        public CombatTextManager()
        {
            for (int i = 0; i < availableSpaces.Length; ++i)
            {
                availableSpaces[i] = new bool[24];

                for (int j = 0; j < availableSpaces[i].Length; ++j)
                    availableSpaces[i][j] = true;
            }
        }

        public void Update(GameTime gameTime)
        {
            removeList.Clear();

            // Occupancy is rebuilt from scratch every frame, so a cell frees up as soon as its
            // text moves away or expires.
            for (int i = 0; i < availableSpaces.Length; ++i)
                for (int j = 0; j < availableSpaces[i].Length; ++j)
                    availableSpaces[i][j] = true;
            
            foreach (CombatTextInstance t in textList)
            {
                t.Update(gameTime);
                if (t.TimeAlive > t.MaxTimeAlive)
                    removeList.AddLast(t);
            }

            // Expired texts are removed after the loop because changing textList inside its own
            // foreach would throw.
            foreach (CombatTextInstance t in removeList)
                textList.Remove(t);

            foreach (CombatTextInstance t in textList)
            {
                helpFigureAvailability = t.CurrentPosition;
                // Truncating division maps a position to its cell; for example, X of 95 gives
                // 95/30 = 3.17, cast to 3.
                helpFigureAvailability.X = (int)(helpFigureAvailability.X / TEXT_SPACING);
                helpFigureAvailability.Y = (int)(helpFigureAvailability.Y / TEXT_SPACING);

                helpFigureAvailability = Vector2.Clamp(helpFigureAvailability, Vector2.Zero, new Vector2(23, 23));

                availableSpaces[(int)helpFigureAvailability.X][(int)helpFigureAvailability.Y] = false;
            }

            foreach (CombatTextInstance t in waitingQueue)
            {
                helpFigureAvailability = t.StartPosition;
                helpFigureAvailability.X = (int)(helpFigureAvailability.X / TEXT_SPACING);
                helpFigureAvailability.Y = (int)(helpFigureAvailability.Y / TEXT_SPACING);

                helpFigureAvailability = Vector2.Clamp(helpFigureAvailability, Vector2.Zero, new Vector2(23, 23));

                // Blocked instances stay queued in order and are retried next frame. Marking the
                // cell here stops two queued texts that share a cell from both entering in the
                // same pass.
                if (availableSpaces[(int)helpFigureAvailability.X][(int)helpFigureAvailability.Y])
                {
                    textList.AddLast(t);
                    queueRemoveList.AddLast(t);
                    availableSpaces[(int)helpFigureAvailability.X][(int)helpFigureAvailability.Y] = false;
                }
            }
            // queueRemoveList is emptied once its entries have left the waiting queue.
            foreach (CombatTextInstance t in queueRemoveList)
                waitingQueue.Remove(t);
            queueRemoveList.Clear();
        }

        public void Draw()
        {
            foreach (CombatTextInstance t in textList)
                t.Draw();
        }

        public void AddText(CombatTextInstance newInstance)
        {
            waitingQueue.AddLast(newInstance);
        }

        public void ClearAll()
        {
            textList.Clear();
            removeList.Clear();
            waitingQueue.Clear();
            queueRemoveList.Clear();
        }

        /// <summary>
        /// One shared scratch vector for the cell math, overwritten before each use.
        /// </summary>
        private static Vector2 helpFigureAvailability = Vector2.Zero;
    }
}
