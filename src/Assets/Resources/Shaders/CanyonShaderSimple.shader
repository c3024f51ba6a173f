Shader "CanyonShaderSimple" {}
