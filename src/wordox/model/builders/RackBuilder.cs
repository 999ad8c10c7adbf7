/*
 * Turns character DTOs into rack letters: the first character of each entry becomes a Letter with
 * owner -1. BuildRack makes a new Rack, whose constructor copies these letters, while AddToRack
 * adds each one to the lowest empty slot, flagged as new.
 */
using System.Collections.Generic;
using wordox.globals;
using wordox.model;
using wordox.model.dto;

namespace wordox.model.builders
{
    public static class RackBuilder
    {
        public static Rack BuildRack(List<CharacterDto> rackDto)
        {
            var rack = new Rack(CreateRackLetterList(rackDto));
            return rack;
        }

        public static void AddToRack(Rack rack, List<CharacterDto> rackDto)
        {
            // A null list adds nothing, and addLetter throws if the rack fills up before the list
            // ends.
            if (rackDto == null)
            {
                return;
            }

            var fromList = CreateRackLetterList(rackDto);
            foreach (Letter letter in fromList)
            {
                rack.addLetter(true, letter);
            }
        }

        public static List<Letter> CreateRackLetterList(List<CharacterDto> rackDto)
        {
            var letters = new List<Letter>();
            if (rackDto != null)
            {
                for (var i = 0; i < rackDto.Count; i++)
                {
                    var ch = rackDto[i].value[0];
                    letters.Add(new Letter(ch, -1));
                }
            }
            return letters;
        }
    }
}
