/*
 * Keeps one player's rack as six slots, where a null slot is empty, and keeps each stored letter's
 * state pointing at this rack and its slot. The constructor and the letters setter copy incoming
 * letters, while addLetter stores the caller's own object; remove, swap, move and shuffle then
 * rearrange the slots. Changes after construction are announced through events, which start as
 * empty delegates, so raising one needs no null check.
 */
using System;
using System.Collections.Generic;
using wordox.globals;
using UnityEngine;

namespace wordox.model
{
	public class Rack : LettersContainer
	{
		public event Action<Rack, Letter, LetterRackPosition, bool> OnLetterAdded 		         = delegate {};
		public event Action<Rack, Letter, LetterRackPosition> 		OnLetterRemoved 	         = delegate {};
		public event Action<Rack, Letter, LetterRackPosition> 		OnLetterMoved 		         = delegate {};
		public event Action<Rack> 									OnShuffleWillStart 	         = delegate {};
		public event Action<Rack, LetterRackPosition, LetterRackPosition> OnLettersSwapped 		 = delegate {};
		public event Action<Rack> 									OnRackResetted		         = delegate {};
		public event Action<Rack, EPlayerColor>                     OnColorChanged               = delegate {};

		public const int RACK_SIZE = 6;
		
		private Letter[] _letters;
		EPlayerColor _color;

		public Rack(List<Letter> letters, EPlayerColor color = EPlayerColor.PINK)
		{
			setLetters(letters);
			_color = color;
		}

		void setLetters(List<Letter> letters)
		{
			_letters = new Letter[RACK_SIZE];
			for(int i = 0; i < letters.Count; i++)
			{
				var L = letters[i];
				_letters[i] = new Letter(L.Char, L.owner);
				_letters[i].state = new LetterRackState(this, new LetterRackPosition(i));
			}
		}

		/// <summary>
		/// The getter returns a new six-entry list with nulls included, so editing that list leaves
		/// the slots alone; the setter refills every slot with copies and raises only
		/// OnRackResetted.
		/// </summary>
		public List<Letter> letters { 
			get {
				return new List<Letter>(_letters);
			} 
			set {
				setLetters(value);
				OnRackResetted(this);
			} 
		}

        public EPlayerColor color {
			get {
				return _color;
			}

			set {
				_color = value;
                OnColorChanged(this, value);
			}
		}

		/// <summary>
		/// Returns the slot count, which is always RACK_SIZE and includes empty slots.
		/// </summary>
		public int count()
		{
			return _letters.Length;
		}

		public void shuffle()
		{
			OnShuffleWillStart(this);

			// L holds the indices no swap may use: the empty slots, plus up to two random picks
			// that may repeat.
			var T = _letters.Length;
			var L = new List<int>();
			//ignore empty rack slot
			for(int i = 0; i < T; i++)
				if(_letters[i] == null)
					L.Add(i);

			//slightly random change
			if(UnityEngine.Random.Range(0, 2) == 0 && L.Count < 4)
				L.Add(UnityEngine.Random.Range(0, T));
			if(UnityEngine.Random.Range(0, 2) == 0 && L.Count < 3)
				L.Add(UnityEngine.Random.Range(0, T));

			// Each pass swaps two distinct slots that are not in L and not empty, until L holds T
			// - 1 indices. With a full rack and no random pick, L grows 0, 2, 4, 6, giving three
			// swaps; with one pick it grows 1, 3, 5, giving two swaps.
			while(L.Count < T - 1)
			{
				int i1;
				do {
					i1 = UnityEngine.Random.Range(0, T);
				} while(L.Contains(i1) || _letters[i1] == null);
				L.Add(i1);

				int i2;
				do {
					i2 = UnityEngine.Random.Range(0, T);
				} while(L.Contains(i2) || _letters[i2] == null);
				L.Add(i2);
				
				swapPositions(i1, i2);
			}
		}

		/// <summary>
		/// OnLettersSwapped fires before the letters' states are updated, so handlers still see the
		/// old slots in those states. Either slot may be empty, and equal indices do nothing.
		/// </summary>
		public void swapPositions(int i1, int i2)
		{
			if(i1 == i2)
				return;

			var tmp = _letters[i1];
			var L2 = _letters[i2];

			_letters[i1] = _letters[i2];
			_letters[i2] = tmp;

			var P1 = new LetterRackPosition(i1);
			var P2 = new LetterRackPosition(i2);

			OnLettersSwapped( this, P1, P2 );

			if(tmp != null)
				tmp.state = new LetterRackState(this, P2);
			if(L2 != null)
				L2.state = new LetterRackState(this, P1);
		}

		/// <summary>
		/// Returns -1 when L is not in the rack.
		/// </summary>
		int find(Letter L)
		{
			var index = Array.FindIndex(_letters, obj => obj == L);
			return index;
		}

		int getFirstFreeIndex()
		{
			for(int i = 0; i < _letters.Length; i++)
				if(_letters[i] == null)
					return i;
			return -1;
		}

		/// <summary>
		/// Scans from the last slot down, so among duplicate characters the highest slot wins.
		/// </summary>
		public Letter findLastLetter(char ch)
		{
			for(int i = _letters.Length - 1; i >= 0; i--)
			{
				var L = _letters[i];
				if(L != null && L.Char == ch)
					return L;
			}
			return null;
		}

		public Letter getLetter(LetterPosition P)
		{
			if(P == null || !(P is LetterRackPosition))
				throw new InvalidOperationException("invalid position / " + P);
			
			var Pos = P as LetterRackPosition;
			var index = Pos.index;
			return _letters[index];
		}

		/// <summary>
		/// Stores L itself in slot P, or in the lowest empty slot when P is null. A full rack
		/// reaches the slot check with index -1 and throws.
		/// </summary>
		public void addLetter(bool isNew, Letter L, LetterPosition P = null)
		{
			if(L == null)
				throw new InvalidOperationException("cannot add : null letter");

			//entity might have been removed from rack, validated then resent. Easiest is to forbid this case.
			if(L.Validated)
				throw new InvalidOperationException("cannot add : letter is validated / " + L);

			var index = find(L);
			if(index >= 0)
				throw new InvalidOperationException("cannot add : letter exists in rack / " + L);

			if(P != null && !(P is LetterRackPosition))
				throw new InvalidOperationException("invalid position / " + P);

			index = P != null ? 
				(P as LetterRackPosition).index : 
				getFirstFreeIndex();

			if(index < 0 || _letters[index] != null)
				throw new InvalidOperationException("cannot add : slot is not empty / " + index);

			_letters[index] = L;
			var pos = new LetterRackPosition(index);
			L.state = new LetterRackState(this, pos);
			OnLetterAdded(this, L, pos, isNew);
		}

		/// <summary>
		/// Clears both the slot and the letter's state. An empty slot only logs a warning and
		/// returns null, with no event.
		/// </summary>
		public Letter removeLetter(LetterPosition P)
		{
			if(P == null || !(P is LetterRackPosition))
				throw new InvalidOperationException("invalid position / " + P);
			
			var Pos = P as LetterRackPosition;
			var index = Pos.index;

			var L = _letters[index];
			if(L != null)
			{
				_letters[index] = null;
				L.state = null;
				OnLetterRemoved(this, L, new LetterRackPosition(index));
			}
			else
			{
				UnityEngine.Debug.LogWarningFormat("(remove) no letter at " + index);
			}
			return L;
		}

		/// <summary>
		/// Any letter already at dstP moves to srcP. Listeners get OnLettersSwapped first, then
		/// OnLetterMoved.
		/// </summary>
		public void moveLetter(LetterPosition srcP, LetterPosition dstP)
		{
			if(srcP.Equals(dstP))
				return;

			if(!(srcP is LetterRackPosition))
				throw new InvalidOperationException("invalid position / " + srcP);
			if(!(dstP is LetterRackPosition))
				throw new InvalidOperationException("invalid position / " + dstP);
			
			var src = srcP as LetterRackPosition;
			var dst = dstP as LetterRackPosition;
			var L = _letters[src.index];

			if(L == null)
				throw new InvalidOperationException("no letter in rack / " + src.index);

			swapPositions(src.index, dst.index);

			// Reports the moved letter and its destination slot.
			OnLetterMoved(this, L, new LetterRackPosition(dst.index));
		}
	}
}
