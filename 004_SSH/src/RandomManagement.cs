/*
 * Holds a single Random instance that any code can use, so all callers draw from one sequence.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SSH
{
    static class RandomManagement
    {
        public static Random randomizer = new Random();
    }
}
