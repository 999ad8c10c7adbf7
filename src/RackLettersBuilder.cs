/*
 * Manages a single-row rack of cells holding letter tiles: it builds tiles from letter DTOs into
 * the first free cell, removes or detaches them, reorders them by swapping and hands them to
 * another owner. Each new tile enters rack state through ValidateOnRack and is positioned at its
 * slot in row 0. Swap moves LetterObjects between containers and lets each tile animate between
 * the two cell transforms; Flattern and Shuffle build on it.
 */
using System.Collections.Generic;
using UnityEngine;
using wordox.globals;
using wordox.model.dto;

public class RackLettersBuilder : AbstractLetterBuilder
{
    [SerializeField]
    private CellContainer[] _lettersContainer;

    public BoardLettersBuilder boardLettersBuilder;

    public void Init (List<CharacterDto> rackLetters, List<LetterDto> pendingLetters, List<PlayerInfoDto> players, int player, WordManager currentWord)
    {
        // Clears old tiles first, then sets players and word manager through the base Init;
        // letters are built only if that leaves _players set.
        Reset();

        Init(players, currentWord);

        if (_players != null)
        {
            AddLetters(rackLetters, player);
        }
    }

    public void Reset(float timeBeforeDestroy = 0)
    {
        foreach (CellContainer container in _lettersContainer)
        {
            if (container.hasLetter)
            {
                LetterObject old = container.letter;
                container.RemoveLetter();

                // Each tile is detached from its cell before destruction, optionally delayed by
                // timeBeforeDestroy seconds.
                Destroy(old.gameObject, timeBeforeDestroy);
            }
        }
    }

    public LetterObject[] ResetWithoutDestroy()
    {
        // Detached tiles are packed at the start of the array; later slots stay null, e.g. 3 tiles
        // on a 7-cell rack leave indices 3 to 6 null.
        LetterObject[] lettersReset = new LetterObject[_lettersContainer.Length];
        int nextindex = 0;
        foreach (CellContainer container in _lettersContainer)
        {
            if (container.hasLetter)
            {
                LetterObject old = container.letter;
                container.RemoveLetter();
                lettersReset[nextindex++] = old;
            }
        }

        return lettersReset;
    }

    public void AddLetters(List<CharacterDto> letters, int player) {
        if (letters == null) {
			return;
        }
        foreach (CharacterDto letter in letters) {
            BuildLetter(letter.value, player, true, false);
        }
    }

    public void RemovePendingLetter(LetterDto letters)
    {
        string letter = letters.character;
        // Scans from the right end and removes only the first tile whose letter matches; setting
        // nextw to -1 ends the loop.
        for (int nextw = _lettersContainer.Length - 1; nextw >= 0; nextw--)
        {
            CellContainer container = _lettersContainer[nextw];

            if (container.hasLetter && container.letter.letterBuilder.letter.Equals(letter))
            {
                LetterObject old = container.letter;
                container.RemoveLetter();

                Destroy(old.gameObject, 0);
                nextw = -1;
            }
        }
    }
    
    public LetterState[] AddLetters(List<LetterDto> letters, int player) {
        if (letters == null || letters.Count == 0) {
            return null;
        }

        LetterState[] lettersAdded = new LetterState[letters.Count];
        int nextIndex = 0;
        foreach (LetterDto itLetter in letters) {
            lettersAdded[nextIndex++] = BuildLetter(itLetter.character, player, true, false);
        }

        return lettersAdded;
    }

    public LetterState AddLetter(LetterDto letter, int player) {
        if (letter == null) {
            return null;
        }
        return BuildLetter(letter.character, player, true, false);
    }

    public void AddPendingLetters(List<CharacterDto> letters, int player, AnimManagerBehavior manager, float animSpeed = 2.0f) {
        if (letters == null) {
            return;
        }

        foreach (CharacterDto dto in letters) {
            // isTemp true puts the tile in RecentlyOnRack; with a manager, its rack animation and
            // then a sound callback are queued for every letter.
            LetterState letterState = BuildLetter(dto.value, player, true, true);
            if (manager != null) {
                LetterAnim anim = letterState.GetComponent<LetterAnim>();
                anim.ValidateOnRack();
                CallbackStackableAnimation animSound = new CallbackStackableAnimation();
                animSound.callback = delegate() {
                    Svc<SvcSound>.Instance.OnAddLetterOnRack ();
                };
                manager.AddAnim(anim, animSpeed);
				manager.AddAnim(animSound, float.MinValue);
            }
        }
    }

    //Get next indexOnRack
    public int GetFreeIndex(bool lTor = true) {
        // Scans from the chosen end for the first empty cell, e.g. lTor false on 7 cells starts at
        // 6 and counts down; -1 means the rack is full.
        int indexMax = _lettersContainer.Length;
        int nextindex = lTor ? 0 : indexMax - 1;
        int op = lTor ? +1 : -1;

        while (_lettersContainer[nextindex].hasLetter) {
            nextindex += op;
            if (nextindex >= _lettersContainer.Length || nextindex < 0) {
                return -1;
            }
        }

        return nextindex;
    }

	public bool HasFreeSpace()
	{
		return GetFreeIndex (true) >= 0;
	}

    private LetterState BuildLetter(string character, int player, bool lTor, bool isTemp) {
        return BuildLetter(character, GetFreeIndex(lTor), player, isTemp);
    }

    private LetterState BuildLetter(string character, int w, int player, bool isTemp) {
        // The tile takes the colour at its owner's index in _playerColors.
        GameObject inst = InstantiateLetter(character, _playerColors[player]);
        LetterState state = inst.GetComponent<LetterState>();
        state.ValidateOnRack(w, player, isTemp);
        PositionLetter(inst, w, 0);

        return state;
    }

    public void ChangeRackOwner(int player, List<CharacterDto> newLetters,AnimManagerBehavior animManager = null) {

        foreach (CellContainer container in _lettersContainer) {
            if (container.hasLetter) {
                // Only tiles whose owner actually changed get their animation queued.
                bool changed = ChangeLetterOwner(container.containedLetterBuilder, container.containedLetterState, player, false);
                if(animManager != null && changed)
                {
                    AnimBehavior anim = container.letter.GetComponent<AnimBehavior>();
                    animManager.AddAnim(anim);
                }

            }
        }

        // New letters arrive as pending tiles for the new owner, after existing tiles are
        // reassigned.
        AddPendingLetters(newLetters, player, animManager);

        if (_footerManager != null) {
            _footerManager.Invalidate();
        }
    }

    public override CellContainer GetContainer(int w, int h)
    {
        // The rack is one row, so h is ignored and w indexes the cell array directly.
        return _lettersContainer[w];
    }

    public override int containerWidth {
        get { return _lettersContainer.Length; }
    }

    public override int containerHeight {
        get { return 1; }
    }

    public int GetNbCell()
    {
        return _lettersContainer.Length;
    }

    public void Flattern()
    {
        int indexMax = _lettersContainer.Length;
        // Shifts every cell after the first empty one left by one step, e.g. A,_,B,C becomes
        // A,B,C,_.
        int w = GetFreeIndex(true);
        if (w >= 0)
        {
            for (int i = w + 1; i < indexMax; i++)
            {
                Swap(i, i - 1);
            }
        }
    }

    public void Swap(int i, int j)
    {
        int indexMax = _lettersContainer.Length;
        // Equal or out-of-range indices leave the rack untouched.
        if (i == j || i < 0 || i >= indexMax || j < 0 || j >= indexMax)
        {
            return;
        }
        CellContainer lc1 = _lettersContainer[i];
        CellContainer lc2 = _lettersContainer[j];
        LetterObject l1 = lc1.letter;
        LetterObject l2 = lc2.letter;
        // Both cells are emptied before refilling; either letter may be null when its cell was
        // empty, and only existing tiles animate.
        lc1.RemoveLetter();
        lc2.RemoveLetter();
        lc2.AddLetter(l1);
        lc1.AddLetter(l2);
        LetterAnim anim1 = l1 == null ? null : l1.letterAnim;
        LetterAnim anim2 = l2 == null ? null : l2.letterAnim;
        if (anim1 != null)
        {
            anim1.Swap(lc1.transform, lc2.transform);
        }
        if (anim2 != null)
        {
            anim2.Swap(lc2.transform, lc1.transform);
        }
    }

    private int FindUnswapped(int marker, int size)
    {
        // Draws random indices until one whose bit is still set in marker, meaning a cell not yet
        // used in this shuffle.
        int toswap = 0;
        do
        {
            toswap = Random.Range(0, size);
        } while ((1 << toswap & marker) == 0);

        return toswap;
    }

    public void Shuffle(int nbSwap)
    {
        int indexMax = _lettersContainer.Length;
        // One bit per cell marks cells still available; each round swaps two distinct cells and
        // clears their bits, e.g. 7 cells give marker 127 and 3 swaps, leaving one cell in place.
        int marker = (1 << indexMax) - 1;
        int half = indexMax / 2;

        for (int i = 0; i < half; i++)
        {
            int i1 = FindUnswapped(marker, indexMax);
            marker &= ~(1 << (i1 & 31));

            int i2 = FindUnswapped(marker, indexMax);
            marker &= ~(1 << (i2 & 31));

            Swap(i1, i2);
        }
    }

    public override BoardLettersBuilder GetBoardLetterBuilder()
    {
        return boardLettersBuilder;
    }

    public override RackLettersBuilder GetRackLetterBuilder()
    {
        return this;
    }
}
