using UnityEngine;

namespace TMPro
{
}
