/*
 * Null-tolerant extension helpers that read an ErrorResponseDto's code, render it for logs and
 * flag Facebook-related errors, plus a mapping from the network GameTypeDto to the model GameType.
 */
using System;
using UnityEngine;

namespace wordox.utils
{
    public static class ExtensionUtils {
        public static string GetCode(this wordox.model.dto.ErrorResponseDto errDto) {
            return errDto == null ? null : errDto.code;
        }

        public static String ToLogString(this wordox.model.dto.ErrorResponseDto errDto) {
            if (errDto == null)
                return string.Empty;

            // The data part shows only the runtime type name of the payload, not its contents, and
            // the stack trace goes on its own line; a null response gives an empty string.
            return string.Format(
                "response error [{0}]: ({1}) {2}\n{3}",
                errDto.code,
                errDto.data != null ? errDto.data.GetType().ToString() : string.Empty,
                errDto.message,
                errDto.stacktrace
            );
        }

        public static String ToShortLogString(this wordox.model.dto.ErrorResponseDto errDto) {
            if (errDto == null)
                return string.Empty;

            // Same layout as ToLogString without the stack trace, for one-line logs.
            return string.Format(
                "response error [{0}]: ({1}) {2}",
                errDto.code,
                errDto.data != null ? errDto.data.GetType().ToString() : string.Empty,
                errDto.message
            );
        }

        public static bool IsFacebookRelated(this wordox.model.dto.ErrorResponseDto errDto) {
            // Codes are matched by a case-sensitive prefix, so "FB_TOKEN" counts but "fb_token"
            // does not.
            return errDto != null && errDto.code != null && errDto.code.StartsWith("FB");
        }
        
        public static wordox.model.GameType ToGameType(this wordox.model.dto.GameTypeDto gameTypeDto) {
            // FACEBOOK is the fallback, so a GameTypeDto value without a case below maps to
            // FACEBOOK.
            wordox.model.GameType gameType = wordox.model.GameType.FACEBOOK;

            switch (gameTypeDto) {
            case wordox.model.dto.GameTypeDto.RANDOM:
                gameType = wordox.model.GameType.RANDOM;
                break;

            case wordox.model.dto.GameTypeDto.PASS_AND_PLAY:
                gameType = wordox.model.GameType.PASS_AND_PLAY;
                break;

            case wordox.model.dto.GameTypeDto.FACEBOOK:
                gameType = wordox.model.GameType.FACEBOOK;
                break;

            case wordox.model.dto.GameTypeDto.FRIEND_CODE:
                gameType = wordox.model.GameType.FRIEND_CODE;
                break;

            case wordox.model.dto.GameTypeDto.BET_AND_WIN:
                gameType = wordox.model.GameType.BET_AND_WIN;
                break;
            case wordox.model.dto.GameTypeDto.REMOTE_AI:
                gameType = wordox.model.GameType.REMOTE_AI;
                break;
            }

            return gameType;
        }
    }

}
