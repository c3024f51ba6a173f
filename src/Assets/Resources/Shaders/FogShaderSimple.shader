Shader "FogShaderSimple" {}
