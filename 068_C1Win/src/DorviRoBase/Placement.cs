/*
 * Sixteen numbered slots, 0 through 15; each value equals the number in its name, and Slot0 is the
 * default.
 */
namespace C1.Win.DorviRoBase
{
   internal enum Placement : int
   {
      Slot0 = 0,
      Slot1 = 1,
      Slot2 = 2,
      Slot3 = 3,
      Slot4 = 4,
      Slot5 = 5,
      Slot6 = 6,
      Slot7 = 7,
      Slot8 = 8,
      Slot9 = 9,
      Slot10 = 10,
      Slot11 = 11,
      Slot12 = 12,
      Slot13 = 13,
      Slot14 = 14,
      Slot15 = 15
   }
}
