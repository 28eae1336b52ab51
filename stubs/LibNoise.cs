// Stand-in for the parts of the LibNoise library that the project doesn't hold: QualityMode, and the
// Voronoi and Billow generators with the gradient noise they are built on.
using System;
using LibNoise.Unity;

namespace LibNoise
{
    public enum QualityMode { Low, Medium, High }

    internal static class Noise
    {
        internal static uint Hash(int x, int y, int z, int seed)
        {
            uint h = (uint)seed * 0x9E3779B9u ^ (uint)x * 0x85EBCA6Bu ^ (uint)y * 0xC2B2AE35u ^ (uint)z * 0x27D4EB2Fu;
            h ^= h >> 15;
            h *= 0x2C1B3C6Du;
            return h ^ h >> 12;
        }

        /// <summary>
        /// A value in [0, 1] fixed by the hash.
        /// </summary>
        internal static double Unit(uint hash) => hash / (double)uint.MaxValue;

        /// <summary>
        /// Gradient noise in about [-1, 1]: each lattice point has a gradient picked by its hash, and
        /// the quality picks the curve that blends them (linear, 3t²−2t³, 6t⁵−15t⁴+10t³).
        /// </summary>
        internal static double Gradient(double x, double y, double z, int seed, QualityMode quality)
        {
            int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y), z0 = (int)Math.Floor(z);
            double fx = x - x0, fy = y - y0, fz = z - z0;

            double Curve(double t) => quality == QualityMode.Low ? t
                : quality == QualityMode.Medium ? t * t * (3 - 2 * t)
                : t * t * t * (t * (t * 6 - 15) + 10);

            double Corner(int i, int j, int k)
            {
                uint h = Hash(x0 + i, y0 + j, z0 + k, seed) % 12;
                double[] d = { fx - i, fy - j, fz - k };
                double a = d[h / 4], b = d[(h / 4 + 1) % 3];
                return ((h & 1) == 0 ? a : -a) + ((h & 2) == 0 ? b : -b);
            }

            double Lerp(double a, double b, double t) => a + (b - a) * t;
            double sx = Curve(fx), sy = Curve(fy), sz = Curve(fz);
            return Lerp(
                Lerp(Lerp(Corner(0, 0, 0), Corner(1, 0, 0), sx), Lerp(Corner(0, 1, 0), Corner(1, 1, 0), sx), sy),
                Lerp(Lerp(Corner(0, 0, 1), Corner(1, 0, 1), sx), Lerp(Corner(0, 1, 1), Corner(1, 1, 1), sx), sy), sz);
        }
    }
}

namespace LibNoise.Generator
{
    /// <summary>
    /// Cells: one seed point per unit cell. The value is the displacement times a value in [-1, 1]
    /// fixed for the cell of the nearest point, plus, with distance on, the distance to that point
    /// scaled from [0, √3] to [-1, 1].
    /// </summary>
    public class Voronoi : ModuleBase
    {
        private readonly double frequency, displacement;
        private readonly int seed;
        private readonly bool distance;

        public Voronoi(double frequency, double displacement, int seed, bool distance) : base(0)
        {
            this.frequency = frequency;
            this.displacement = displacement;
            this.seed = seed;
            this.distance = distance;
        }

        public override double GetValue(double x, double y, double z)
        {
            x *= frequency;
            y *= frequency;
            z *= frequency;
            double nearest = double.MaxValue;
            uint cell = 0;
            for (int k = (int)Math.Floor(z) - 1; k <= (int)Math.Floor(z) + 1; k++)
            for (int j = (int)Math.Floor(y) - 1; j <= (int)Math.Floor(y) + 1; j++)
            for (int i = (int)Math.Floor(x) - 1; i <= (int)Math.Floor(x) + 1; i++)
            {
                uint h = Noise.Hash(i, j, k, seed);
                double dx = i + Noise.Unit(h) - x;
                double dy = j + Noise.Unit(Noise.Hash(i, j, k, seed + 1)) - y;
                double dz = k + Noise.Unit(Noise.Hash(i, j, k, seed + 2)) - z;
                double d = dx * dx + dy * dy + dz * dz;
                if (d < nearest)
                {
                    nearest = d;
                    cell = h;
                }
            }
            double value = displacement * (Noise.Unit(cell * 0x2C1B3C6Du) * 2 - 1);
            return distance ? value + Math.Sqrt(nearest / 3) * 2 - 1 : value;
        }
    }

    /// <summary>
    /// The sum over octaves of (2·|gradient noise| − 1)·persistence^i at frequency·lacunarity^i,
    /// plus 0.5.
    /// </summary>
    public class Billow : ModuleBase
    {
        private readonly double frequency, lacunarity, persistence;
        private readonly int octaves, seed;
        private readonly QualityMode quality;

        public Billow(double frequency, double lacunarity, double persistence, int octaves, int seed, QualityMode quality) : base(0)
        {
            this.frequency = frequency;
            this.lacunarity = lacunarity;
            this.persistence = persistence;
            this.octaves = octaves;
            this.seed = seed;
            this.quality = quality;
        }

        public override double GetValue(double x, double y, double z)
        {
            double value = 0, amplitude = 1, f = frequency;
            for (int i = 0; i < octaves; i++, f *= lacunarity, amplitude *= persistence)
                value += (2 * Math.Abs(Noise.Gradient(x * f, y * f, z * f, seed + i, quality)) - 1) * amplitude;
            return value + 0.5;
        }
    }
}
