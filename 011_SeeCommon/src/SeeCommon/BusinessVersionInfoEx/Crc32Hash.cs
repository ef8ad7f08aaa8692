/*
 * Computes a table-driven CRC-32 style checksum over the first len characters of a StringBuilder,
 * taking the low byte of each character. ComputeCrc32 rebuilds the 256-entry table on every call.
 * It then feeds characters eight at a time through the unrolled Do8 chain and the rest one at a
 * time through Do1. All steps share the running crc and read index by reference.
 */
using System.Collections.Generic;
using System.Text;

namespace SeeCommon.BusinessVersionInfoEx
{
   internal class Crc32Hash
   {
      /// <summary>
      /// One step: the low byte of the next character is xored with the low byte of crc to index
      /// the table, and that entry is xored with crc shifted right by 8. The index i advances here,
      /// so callers never move it themselves.
      /// </summary>
      private static void Do1(List<uint> buffer, StringBuilder buf, ref int i, ref int crc)
      {
         int bufCrc = (byte)buf[i++];
         bufCrc = crc ^ bufCrc;
         bufCrc &= 0xff;
         bufCrc = (int)buffer[bufCrc] ^ (crc >> 8);
         crc = bufCrc;
      }

      private static void Do2(List<uint> buffer, StringBuilder buf, ref int i, ref int crc)
      {
         Do1(buffer, buf, ref i, ref crc);
         Do1(buffer, buf, ref i, ref crc);
      }

      private static void Do4(List<uint> buffer, StringBuilder buf, ref int i, ref int crc)
      {
         Do2(buffer, buf, ref i, ref crc);
         Do2(buffer, buf, ref i, ref crc);
      }

      private static void Do8(List<uint> buffer, StringBuilder buf, ref int i, ref int crc)
      {
         Do4(buffer, buf, ref i, ref crc);
         Do4(buffer, buf, ref i, ref crc);
      }

      public static int ComputeCrc32(StringBuilder buf, int len)
      {
         List<uint> buffer = new List<uint>(256);

         uint poly = 0xEDB88320;

         uint a;
         int i, j;
         for (i = 0; i < 256; i++)
         {
            a = (uint)i;
            for (j = 0; j < 8; j++)
            {
               if ((a & 1) > 0)
               {
                  a = poly ^ (a >> 1);
               }
               else
               {
                  a >>= 1;
               }
            }
            buffer.Add(a);
         }

         // Seeded with all bits set, and undone by the final xor with -1. For example, len 13 runs
         // one Do8 for characters 0 to 7 and then five Do1 steps for 8 to 12. Characters are read
         // by index, so buf needs at least len of them.
         int crc = -1;
         int k = 0;
         for (; len >= 8; len -= 8)
         {
            Do8(buffer, buf, ref k, ref crc);
         }

         if (len > 0)
         {
            do
            {
               Do1(buffer, buf, ref k, ref crc);
            } while (--len > 0);
         }

         crc ^= -1;
         return crc;
      }
   }
}
