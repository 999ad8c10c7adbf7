/*
 * Abstract component whose subclasses supply a user identifier and a custom metadata dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SupportService
{
    public abstract class MetadataBuilder : MonoBehaviour
    {
        public abstract Dictionary<string, object> CreateMetaData();
        public abstract string GetUserUniqueIdentifier();
    }
}
