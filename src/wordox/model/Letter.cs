/*
 * Models one letter tile: its upper-cased character, owning player, one-way validated flag and its
 * place as a container-plus-position state. Changes raise events that Board subscribes to while
 * the letter sits on it. move is the entry point for placing a letter: it chooses between adding,
 * moving within a container, or removing from one container and adding to another.
 */
using System;
using commons.utils;
using UnityEngine;
using wordox.model.dto;
using wordox.utils;

namespace wordox.model
{
    public class Letter
    {
        public event Action<Letter> OnLetterValidated = letter => { };
        public event Action<Letter, int, int> OnOwnerChanged = (letter, owner, oldOwner) => { };
        public event Action<Letter, LetterState> OnStateChanged = (letter, state) => { };

        private char _char;
        private bool _validated;
        private int _owner;
        private LetterState _state;


        /// <summary>
        /// The character is stored in upper case; an owner of -1 is the default when none is given.
        /// </summary>
        public Letter(char aChar, int owner = -1)
        {
            _char = Char.ToUpper(aChar);
            _validated = false;
            _owner = owner;
            _state = null;
        }

        public char Char
        {
            get { return _char; }
        }


        public bool Validated
        {
            get { return _validated; }
        }

        /// <summary>
        /// One-way: later calls do nothing. Handlers run before the flag is set, so they still see
        /// Validated as false.
        /// </summary>
        public void Validate()
        {
            if (!_validated) {
                OnLetterValidated(this);
                _validated = true;
            }
        }

        public int owner
        {
            get { return _owner; }
            // Raises OnOwnerChanged on every assignment, even when the value is unchanged, passing
            // the new then the old owner.
            set
            {
                int ow = _owner;
                _owner = value;
                OnOwnerChanged(this, value, ow);
            }
        }


        public LetterState state
        {
            get { return _state; }
            // The event fires only when the new state differs from the old by !=, and receives the
            // previous state.
            set
            {
                LetterState old = _state;
                this._state = value;
                if (old != _state)
                {
                    OnStateChanged(this, old);
                }
            }
        }


        /// <summary>
        /// With no state the letter is added as new; in the same container at the same position
        /// nothing happens; in the same container it is moved; otherwise it is removed from its old
        /// container, then added to the new one with isNew false.
        /// </summary>
        public void move(LettersContainer container, LetterPosition position)
        {
            if (_state == null) { container.addLetter(true, this, position); }
            else {
                if (_state.container.Equals(container)) {

                    if (_state.position.Equals(position)) { return; }

                    container.moveLetter(_state.position, position);
                } else {
                    _state.container.removeLetter(_state.position);
                    container.addLetter(false, this, position);
                }
            }
        }

        public override string ToString()
        {
            // Character plus validated flag, for example "[A:1]".
            return string.Format("[{0}:{1}]", _char, _validated ? "1" : "0");
        }
    }
}
