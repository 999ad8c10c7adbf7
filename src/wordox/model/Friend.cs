/*
 * Holds one friend entry built from one of three sources: a FriendDto, a GiftFriendsDto or a
 * SvcFacebook.InvitableFriend. Each constructor copies the source's values once into readonly
 * fields, and the getter-only properties below return them unchanged, so an instance never changes
 * after construction. Where a source has no value for a field, the constructor sets a fixed one.
 */
using wordox.model.dto;

namespace wordox.model
{
    public class Friend : IFriend
    {
        private readonly long _id;
        private readonly string _fbId;
        private readonly string _name;
        private readonly string _picture;
        private readonly bool? _installed;
        private readonly int _level;
        private readonly MedalTypeDto _currentMedal;

        public Friend(FriendDto dto)
        {
            // -1 means no numeric id; only the GiftFriendsDto constructor sets a real one. A null
            // dto throws NullReferenceException on the first member read.
            _id = -1;
            _fbId = dto.fbid;
            _name = dto.name;
            _picture = dto.picture;
            _installed = dto.installed;
            _level = dto.level;
            _currentMedal = dto.currentMedal;
        }

        public Friend(GiftFriendsDto dto)
        {
            _id = dto.id;
            _fbId = dto.fbid;
            _name = dto.name;
            _picture = dto.picture;
            // null leaves installed status unknown for gift entries, unlike the false set for
            // invitable friends.
            _installed = null;
            _level = dto.level;
            _currentMedal = dto.currentMedal;
        }

        public Friend(SvcFacebook.InvitableFriend friend)
        {
            _id = -1;
            _fbId = friend.id;
            _name = friend.name;
            _picture = friend.pictureUrl;
            _installed = false;
            // The InvitableFriend source has no level or medal, so they are set to 0 and
            // MedalTypeDto.UNKNOWN.
            _level = 0;
            _currentMedal = MedalTypeDto.UNKNOWN;
        }

        public long id
        {
            get { return _id; }
        }

        public string fbId
        {
            get { return _fbId; }
        }

        public string name
        {
            get { return _name; }
        }

        public string picture
        {
            get { return _picture; }
        }

        public bool? installed
        {
            get { return _installed; }
        }

        public int level
        {
            get { return _level; }
        }

        public MedalTypeDto currentMedal
        {
            get { return _currentMedal; }
        }
    }
}
