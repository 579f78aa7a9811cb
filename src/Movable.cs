/*
 * Holds the movement settings of a level object and writes them to or reads them from a binary
 * stream. OnSave and OnLoad must keep one field order, and style, written first, decides whether
 * any other field follows.
 */
using UnityEngine;

    public class Movable {
        /// <summary>
        /// Holds one of the four constants below; NOT means the object stays put and nothing else
        /// is serialized.
        /// </summary>
        public int style = NOT;
        public bool paused = true;
        public float from = 0f;
        public float to = 0f;
        public float radiusX = 0f;
        public float radiusY = 0f;
        public int timeWait; // seconds
        public float speed = 1;

        public const int NOT = 0;
        public const int HORIZONTAL = 1;
        public const int VERTICAL = 2;
        public const int CIRCLE = 3;

        public Movable() { }

        public Movable(Movable m) {
            Set(m);
        }

        public void Set(Movable m) {
            this.style = m.style;
            this.paused = m.paused;
            this.from = m.from;
            this.to = m.to;
            this.radiusX = m.radiusX;
            this.radiusY = m.radiusY;
            this.timeWait = m.timeWait;
            this.speed = m.speed;
        }

        public void OnSave(RawWriter s) {
            s.WriteInt32(style);
            // With style NOT only the style is written, so a still object takes up a single
            // integer in the stream.
            if(style == NOT)
                return;
            s.WriteInt32(paused ? 1 : 0);
            s.WriteSingle(speed);
            s.WriteInt32(timeWait);
            s.WriteSingle(from);
            s.WriteSingle(to);
            s.WriteSingle(radiusX);
            s.WriteSingle(radiusY);
        }

        public void OnLoad(RawReader s) {
            style = s.ReadInt32();
            // An object read back as NOT keeps whatever its other fields held before the load.
            if(style == NOT)
                return;
            // paused is stored as an integer, 1 for true and 0 for false; any nonzero value reads
            // back as true.
            paused = s.ReadInt32() != 0;
            speed = s.ReadSingle();
            timeWait = s.ReadInt32();
            from = s.ReadSingle();
            to = s.ReadSingle();
            radiusX = s.ReadSingle();
            radiusY = s.ReadSingle();
        }
    }
