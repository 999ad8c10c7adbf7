/*
 * Checks the Clos binary format from both sides. A nested game response is serialized with a
 * ClosContext serializer and read back through ClosHelper, with its subclass-typed members
 * checked. A hand-built error body is read past fields its type does not declare. The same body is
 * refused once its leading protocol-version byte is changed.
 */
using System.Collections.Generic;
using System.IO;
using com.selrilio.clos;
using wordox.model.dto;
using Xunit;

namespace Assembly_CSharp.Tests
{
	public class ClosTests
	{
		// ErrorResponseDto (root id 238947030) as SERVER.md lays it out: an unknown int field 9, an
		// unknown nested object field 8, then code "GA0003" (ints and string lengths are zig-zag varints).
		private static byte[] ErrorBody()
		{
			return new byte[] { 2, 0xAC, 0xAB, 0xF0, 0xE3, 0x01, 9, 5, 84, 8, 255, 255, 1, 7, 2, (byte)'x', 255,
				4, 7, 12, (byte)'G', (byte)'A', (byte)'0', (byte)'0', (byte)'0', (byte)'3', 255 };
		}

		[Fact]
		public void GameDataRoundTripsThroughClos()
		{
			// The response mixes a non-ASCII letter, subclass-typed fields and list elements, a
			// negative gain and a list left unset, and each is checked after the round trip.
			var dto = new GameDataWithReplayResponseDto
			{
				info = new GameInfo { id = 42, type = GameTypeDto.BET_AND_WIN, locale = "fr" },
				oldState = new OldGameState { rack = new List<CharacterDto> { new CharacterDto { value = "É" } } },
				newState = new NewGameState
				{
					playState = new WaitingForJokerOrSkipStateDto { availJokerCount = 2 },
					version = 3,
					state = new GameStateDto { value = new WonState(), isFinished = true }
				},
				delta = new DeltaGameState { events = new List<GameEventDto> { new StarActivatedDto { x = 4, y = 1 }, new GainDto { gain = -12 } } },
				playerLevel = 7
			};
			var ms = new MemoryStream();
			new ClosContext().getSerializer().serialize(dto, new BinaryWriter(ms));
			byte[] body = ms.ToArray();

			var back = ClosHelper.deserialize<GameDataWithReplayResponseDto>(body);

			// The first byte written is the protocol version, the same byte the refusal test
			// overwrites.
			Assert.Equal(ClosVersionInfo.PROTOCOL_VERSION, body[0]);
			Assert.Equal(42, back.info.id);
			Assert.Equal(GameTypeDto.BET_AND_WIN, back.info.type);
			Assert.Equal("É", back.oldState.rack[0].value);
			Assert.Equal(2, Assert.IsType<WaitingForJokerOrSkipStateDto>(back.newState.playState).availJokerCount);
			Assert.IsType<WonState>(back.newState.state.value);
			Assert.True(back.newState.state.isFinished);
			Assert.Equal(1, Assert.IsType<StarActivatedDto>(back.delta.events[0]).y);
			Assert.Equal(-12, Assert.IsType<GainDto>(back.delta.events[1]).gain);
			Assert.Equal(7, back.playerLevel);
			// A list never set is read back as null, not as an empty list.
			Assert.Null(back.delta.pendingLetters);
		}

		[Fact]
		public void ReaderSkipsUnknownFields()
		{
			var error = ErrorBody().deserialize<ErrorResponseDto>();

			Assert.Equal("GA0003", error.code);
			// The body holds no message field, so message keeps its default null.
			Assert.Null(error.message);
		}

		[Fact]
		public void BodyOfAnotherProtocolVersionIsRefused()
		{
			byte[] body = ErrorBody();
			// Only the version byte changes, so the refusal comes from that byte alone; the
			// unchanged body reads fine in ReaderSkipsUnknownFields.
			body[0] = 3;

			Assert.Throws<UnsupportedProtocolVersionException>(() => ClosHelper.deserialize<ErrorResponseDto>(body));
		}
	}
}
